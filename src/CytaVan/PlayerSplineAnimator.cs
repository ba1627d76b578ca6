/*
 * Moves its GameObject along a Spline each frame. It advances the normalized progress passedTime
 * by speed divided by spline length, and turns it into a position through wrapMode. When
 * passedTime reaches 1 and nextSpline is queued, the object switches to that spline from its
 * start. Speed is set directly or ramped by coroutines; its setter drops writes during cutscenes
 * and adds skill bonuses above 5. In BossBattle levels the position is not advanced.
 */
using System;
using UnityEngine;
using System.Collections;
using CytaVan.Core;

namespace CytaVan
{
    public class PlayerSplineAnimator : MonoBehaviour
    {
        /// <summary>
        /// The current spline; while it is null, Update does nothing and PosOnSpline returns 0.
        /// </summary>
        [SerializeField] private Spline spline;

        /// <summary>
        /// Queued spline, taken over in Update once passedTime reaches 1 and then cleared.
        /// </summary>
        public Spline nextSpline;

        public int nextTrackDescriptionNumber;

        public WrapMode wrapMode = WrapMode.Once;

        public WrapMode nextWrapMode;

        public float offSet;

        /// <summary>
        /// Raw progress passed to GameUtils.WrapValue with the 0..1 range; it is not limited here
        /// and keeps growing past 1 until a spline switch resets it.
        /// </summary>
        public float passedTime;

        /// <summary>
        /// Distance covered across every spline since this component started. It grows only while
        /// Speed is positive and is not reset on a spline change.
        /// </summary>
        private float passedLength;

        private float positionOnSpline;

        /// <summary>
        /// Set once passedTime passes 0.95 with a spline queued, and cleared when the switch
        /// happens.
        /// </summary>
        private bool prepareTrackDelegateNotified;

        [SerializeField] private float _speedOnSpline = 1f;

        public Spline currentSpline
        {
            get
            {
                return spline;
            }
            set
            {
                spline = value;
            }
        }

        public float Speed
        {
            get
            {
                return _speedOnSpline;
            }

            // Writes are dropped during a cutscene. Above 5, each skill at level 3 or more adds
            // 0.3 and each at level 5 or more adds another 0.2. For example, Magnet 5, Shield 3
            // and Flight 1 give 0.3+0.3+0.2 = 0.8, so setting 6 stores 6.8; values of 5 or less
            // are stored as given.
            set
            {
                if(LevelSettings.Instance.IsCutSceneWork)
                {
                    return;
                }

                _speedOnSpline = value;
                float additionSpeed = 0;
                if(GameStatisticNew.Instance.CurrentPlayerSkills.MagnetLevel >= 3)
                {
                    additionSpeed += 0.3f;
                }
                if (GameStatisticNew.Instance.CurrentPlayerSkills.ShieldLevel >= 3)
                {
                    additionSpeed += 0.3f;
                }
                if (GameStatisticNew.Instance.CurrentPlayerSkills.FlightLevel >= 3)
                {
                    additionSpeed += 0.3f;
                }
                if (GameStatisticNew.Instance.CurrentPlayerSkills.MagnetLevel >= 5)
                {
                    additionSpeed += 0.2f;
                }
                if (GameStatisticNew.Instance.CurrentPlayerSkills.ShieldLevel >= 5)
                {
                    additionSpeed += 0.2f;
                }
                if (GameStatisticNew.Instance.CurrentPlayerSkills.FlightLevel >= 5)
                {
                    additionSpeed += 0.2f;
                }
                if (_speedOnSpline > 5f)
                {
                    _speedOnSpline += additionSpeed;
                }
            }
        }

        public float PassedLength
        {
            get
            {
                return passedLength;
            }
        }

        public float PosOnSpline
        {
            get
            {
                if (spline == null)
                {
                    return 0;
                }
                return this.positionOnSpline;
            }

            set
            {
                SetPosition(value);
            }
        }

        private void Update()
        {
            if (spline == null)
            {
                return;
            }

            if (passedTime >= 0.95f && !prepareTrackDelegateNotified &&
            nextSpline != null)
            {
                prepareTrackDelegateNotified = true;
            }

            if (passedTime >= 1f && nextSpline != null)
            {
                prepareTrackDelegateNotified = false;
                SetNewSpline(nextSpline, 0, nextWrapMode);
                nextSpline = null;
            }

            if (LevelSettings.Instance.CurrentLevelType != LevelType.BossBattle)
            {
                // Dividing by length makes Speed a distance per second: with Speed 10 on a spline
                // of length 200, one second adds 0.05 to passedTime.
                passedTime += Time.deltaTime * Speed / spline.Length;
                if(Speed > 0)
                {
                    passedLength += Time.deltaTime * Speed;
                }

                positionOnSpline = GameUtils.WrapValue(passedTime, 0, 1, wrapMode);

                // Position eases toward the exact spline point at a rate of 10 per second, while
                // rotation is set exactly.
                transform.position = Vector3.Lerp(transform.position, spline.GetPositionOnSpline(positionOnSpline), 10 * Time.deltaTime);
                transform.rotation = spline.GetOrientationOnSpline(positionOnSpline);
            }                
        }

        public float GetPassedDistance()
        {
            return PassedLength;
        }

        /// <summary>
        /// Computed from zero rather than from passedTime, so the result is the position delta
        /// seconds after the spline's start.
        /// </summary>
        public float PositionOnSplineAfterTime(float delta)
        {
            float nextTime = delta * Speed / spline.Length;
            return GameUtils.WrapValue(nextTime, 0, 1, wrapMode);
        }

        /// <summary>
        /// A null spline is ignored. Otherwise progress and wrap mode are reset and the object is
        /// placed at fPosition through SetPosition.
        /// </summary>
        public void SetNewSpline(Spline _spline, float fPosition = 0f,
            WrapMode _wrapMode = WrapMode.Once)
        {
			if (_spline == null)
                return;  	
           
            spline = null;
            wrapMode = _wrapMode;
            passedTime = 0f;
            spline = _spline;
            PosOnSpline = fPosition;
            
        }

        /// <summary>
        /// Sets both positionOnSpline and passedTime to the given normalized value and snaps the
        /// transform with no easing.
        /// </summary>
        public void SetPosition(float absolutePosition)
        {
            this.positionOnSpline = absolutePosition;
            passedTime = positionOnSpline;

            if (spline != null)
            {
                transform.position = spline.GetPositionOnSpline(positionOnSpline);
                transform.rotation = spline.GetOrientationOnSpline(positionOnSpline);
            }
        }

        /// <summary>
        /// Starts a ramp without stopping earlier ones, so concurrent ramps would each write Speed
        /// every frame; DecreaseSpeed stops all coroutines on this component first.
        /// </summary>
        public void IncreaseSpeed(float targetSpeed, float timeIncrease, Action beforeCallback = null, Action afterCallback = null)
        {
            StartCoroutine(ChangeSpeedOnTime(targetSpeed, timeIncrease, () =>
            {
                if (beforeCallback != null) beforeCallback();
            }, () =>
            {
                if (afterCallback != null) afterCallback();
            }));
        }

        public void DecreaseSpeed(float targetSpeed, float timeDecrease, Action beforeCallback = null, Action afterCallback = null)
        {
            StopAllCoroutines();
            StartCoroutine(ChangeSpeedOnTime(targetSpeed, timeDecrease, () =>
            {
                if (beforeCallback != null) beforeCallback();
            }, () =>
            {
                if (afterCallback != null) afterCallback();
            }));
        }

        /// <summary>
        /// Lerps Speed from its value at the start to targetSpeed over the given time, calling
        /// beforeCallback first and afterCallback when done. Each write goes through the Speed
        /// setter, so above 5 the skill bonuses are added to the lerped value. If the time is 0 or
        /// less, the loop never runs and Speed is left unchanged.
        /// </summary>
        private IEnumerator ChangeSpeedOnTime(float targetSpeed, float timeIncrease, Action beforeCallback, Action afterCallback)
        {
            float expired = 0;
            float startSpeed = Speed;

            if (beforeCallback != null) beforeCallback();

            while (expired < timeIncrease)
            {
                expired += Time.deltaTime;
                Speed = Mathf.Lerp(startSpeed, targetSpeed, expired / timeIncrease);
                yield return null;
            }

            if (afterCallback != null) afterCallback();
        }
    }
}
