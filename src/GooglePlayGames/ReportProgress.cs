/*
 * Delegate that reports a double progress value for an id and takes a bool callback for the
 * outcome.
 */
using System;

namespace GooglePlayGames
{
    internal delegate void ReportProgress(string id, double progress,
        Action<bool> callback);
}
