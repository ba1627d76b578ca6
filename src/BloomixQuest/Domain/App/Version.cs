/*
 * Declares a Version enum whose only member is V1, with value 0.
 */
using System;


namespace BloomixQuest.Domain.App
{
    public enum Version
    {
        V1
    }
}
