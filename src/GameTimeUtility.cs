using UnityEngine;
using CytaVan.Core;

/// <summary>
/// The level clock: real seconds since StartLevelTimer, without the time spent paused.
/// </summary>
public class GameTimeUtility : DonDestroyMonoSingleton<GameTimeUtility>
{
	private bool _isStarted;
	private bool _isPaused;
	private float _startTime;
	private float _pauseStartTime;
	private float _pausedTime;

	/// <summary>
	/// Restarts the clock from zero, running.
	/// </summary>
	public void StartLevelTimer()
	{
		_isStarted = true;
		_isPaused = false;
		_startTime = Time.realtimeSinceStartup;
		_pausedTime = 0f;
	}

	public void PauseLevelTimer()
	{
		if (_isPaused)
			return;

		_isPaused = true;
		_pauseStartTime = Time.realtimeSinceStartup;
	}

	public void ResumeLevelTimer()
	{
		if (!_isPaused)
			return;

		_isPaused = false;
		_pausedTime += Time.realtimeSinceStartup - _pauseStartTime;
	}

	/// <summary>
	/// Seconds on the clock; 0 before the first start.
	/// </summary>
	public double GetClearLevelTime()
	{
		if (!_isStarted)
			return 0.0;

		float now = _isPaused ? _pauseStartTime : Time.realtimeSinceStartup;
		return now - _startTime - _pausedTime;
	}

	/// <summary>
	/// Whole seconds on the clock.
	/// </summary>
	public int GetLevelTimeInSeconds()
	{
		return (int)GetClearLevelTime();
	}
}
