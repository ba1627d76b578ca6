/*
 * Moves an object along a spline at a variable speed and hands off to a queued spline when the
 * current one ends. Update advances passedTime, a fraction of the spline where 1 is its end, by
 * Speed divided by spline length, wraps it by wrapMode, then eases the position and snaps the
 * rotation. The Speed setter adds a bonus from powerup levels in the shop model, and the coroutine
 * ramps write through that setter every frame. SetNewSpline and SetPosition reset the progress
 * that Update keeps advancing.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using BloomixQuest.App;
using BloomixQuest.Configuration;
using BloomixQuest.Domain.Game.UI;
using BloomixQuest.UI.Game;
using UnityEngine;

namespace BloomixQuest.Game
{
    public class PlayerSplineAnimator : MonoBehaviour
    {
        public WrapMode wrapMode = WrapMode.Once;
        [SerializeField] private Spline spline;
        /// <summary>
        /// Queued spline; Update switches to it once passedTime reaches 1, starting at 0 with
        /// nextWrapMode, then clears it.
        /// </summary>
        public Spline nextSpline;
        public int nextTrackDescriptionNumber;
        public WrapMode nextWrapMode;

        [SerializeField] private float _speedOnSpline = 1f;
        public float offSet;
        /// <summary>
        /// Progress as a fraction of the current spline, before wrapping; it can pass 1 and is
        /// wrapped into positionOnSpline.
        /// </summary>
        public float passedTime;

        /// <summary>
        /// Total distance travelled over every spline; it is never reset, and it grows only while
        /// Speed is positive.
        /// </summary>
        private float passedLength;

        private CampaignHUDController _hudController;

        public Spline currentSpline
        {
            get { return spline; }
            set { spline = value; }
        }

        public float Speed
        {
            get { return _speedOnSpline; }
            // The HUD controller is looked up lazily on the first write, so writes made during a
            // cutscene are dropped.
            set
            {
                if (_hudController == null)
                {
                    _hudController = FindObjectOfType<GameController>().View.CampaignHUDController;
                }

                if (_hudController.IsCutSceneWork)
                {
                    return;
                }

                _speedOnSpline = value;
                // Bonus example: Magnet at level 5, Shield at level 3 and TransformFlight below 3
                // give 0.3 + 0.3 + 0.2 = 0.8.
                float addonSpeed = 0;

                if (AppController.Instance.Model.ShopModel.GetPowerUpItemByType(PowerUpType.Magnet).Level >= 3)
                {
                    addonSpeed = addonSpeed + 0.3f;
                }

                if (AppController.Instance.Model.ShopModel.GetPowerUpItemByType(PowerUpType.Shield).Level >= 3)
                {
                    addonSpeed = addonSpeed + 0.3f;
                }

                if (
                    AppController.Instance.Model.ShopModel.GetPowerUpItemByType(PowerUpType.TransformFlight)
                        .Level >= 3)
                {
                    addonSpeed = addonSpeed + 0.3f;
                }

                if (AppController.Instance.Model.ShopModel.GetPowerUpItemByType(PowerUpType.Magnet).Level >= 5)
                {
                    addonSpeed = addonSpeed + 0.2f;
                }

                if (AppController.Instance.Model.ShopModel.GetPowerUpItemByType(PowerUpType.Shield).Level >= 5)
                {
                    addonSpeed = addonSpeed + 0.2f;
                }

                if (
                    AppController.Instance.Model.ShopModel.GetPowerUpItemByType(PowerUpType.TransformFlight)
                        .Level >= 5)
                {
                    addonSpeed = addonSpeed + 0.2f;
                }

                // The bonus applies only above 5, so writing 8 stores 8.8 in the example above,
                // while writing 4 stores 4.
                if (_speedOnSpline > 5)
                {
                    _speedOnSpline = _speedOnSpline + addonSpeed;
                }
            }
        }

        public float PassedLength
        {
            get { return passedLength; }
        }

        public float PosOnSpline
        {
            get
            {
                if (spline == null)
                {
                    return 0;
                }

                return positionOnSpline;
            }
            set { SetPosition(value); }
        }

        private float positionOnSpline;
        private bool prepareTrackDelegateNotified;

        private void Update()
        {
            if (spline == null)
            {
                return;
            }

            // Sets a flag once when 95% of the current spline has passed and a spline is queued.
            if (passedTime >= 0.95f && !prepareTrackDelegateNotified && nextSpline != null)
            {
                prepareTrackDelegateNotified = true;
            }

            //EndTrackLevel
            if (passedTime >= 1f && nextSpline != null)
            {
                prepareTrackDelegateNotified = false;
                SetNewSpline(nextSpline, 0, nextWrapMode);
                nextSpline = null;
            }

            // In boss battles progress and the transform are frozen, but the queued-spline
            // hand-off above still runs.
            if (AppController.Instance.GetCurrentGameLevel().Type != LevelType.BossBattle)
            {
                // Example: speed 10, length 100, a frame of 0.02 s adds 0.002, so the spline takes
                // 10 s.
                passedTime += Time.deltaTime * Speed / spline.Length;

                if (Speed > 0)
                {
                    passedLength += Time.deltaTime * Speed;
                }

                positionOnSpline = CytaVan.GameUtils.WrapValue(passedTime, 0, 1, wrapMode);

                // Position eases toward the spline point with factor 10 * deltaTime, while
                // rotation below snaps at once.
                transform.position = Vector3.Lerp(transform.position, spline.GetPositionOnSpline(positionOnSpline),
                    10 * Time.deltaTime);
                transform.rotation = spline.GetOrientationOnSpline(positionOnSpline);
            }
        }

        public float GetPassedDistance()
        {
            return PassedLength;
        }

        public float PositionOnSplineAfterTime(float delta)
        {
            // This is the fraction covered in delta seconds from 0 at the current Speed, wrapped;
            // the current position is not added.
            float passedTime = delta * Speed / spline.Length;
            return CytaVan.GameUtils.WrapValue(passedTime, 0, 1, wrapMode);
        }

        public void SetNewSpline(Spline _spline, [Optional, DefaultParameterValue(0f)] float fPosition,
            [Optional, DefaultParameterValue(WrapMode.Once)] WrapMode _wrapMode)
        {
            if (_spline == null)
            {
                return;
            }

            // A null spline is ignored above, so the previous spline and its progress stay in
            // place.
            spline = null;
            wrapMode = _wrapMode;
            passedTime = 0;
            spline = _spline;
            // Goes through SetPosition, which sets passedTime to fPosition and snaps the transform
            // onto the new spline.
            PosOnSpline = fPosition;
        }

        public void SetPosition(float absolutePosition)
        {
            positionOnSpline = absolutePosition;
            // Position and passedTime share the 0 to 1 scale, so Update continues from this point.
            passedTime = positionOnSpline;
            if (spline != null)
            {
                transform.position = spline.GetPositionOnSpline(positionOnSpline);
                transform.rotation = spline.GetOrientationOnSpline(positionOnSpline);
            }
        }

        public void IncreaseSpeed(float targetSpeed, float timeIncrease, Action beforeCallback = null,
            Action afterCallback = null)
        {
            // Running speed coroutines are not stopped here, so an earlier ramp can overlap and
            // write Speed too.
            StartCoroutine(ChangeSpeedOnTime(targetSpeed, timeIncrease, () =>
            {
                if (beforeCallback != null)
                {
                    beforeCallback();
                }
            }, () =>
            {
                if (afterCallback != null)
                {
                    afterCallback();
                }
            }));
        }

        public void DecreaseSpeed(float targetSpeed, float timeDecrease, Action beforeCallback = null,
            Action afterCallback = null)
        {
            // Stops every coroutine on this component, cancelling any running ramp before the new
            // one starts.
            StopAllCoroutines();
            StartCoroutine(ChangeSpeedOnTime(targetSpeed, timeDecrease, () =>
            {
                if (beforeCallback != null)
                {
                    beforeCallback();
                }
            }, () =>
            {
                if (afterCallback != null)
                {
                    afterCallback();
                }
            }));
        }

        private IEnumerator ChangeSpeedOnTime(float targetSpeed, float timeIncrease, Action beforeCallback,
            Action afterCallback)
        {
            float expired = 0;
            var startSpeed = Speed;
            
            if (beforeCallback != null)
            {
                beforeCallback();
            }

            // With a duration of zero or less the loop is skipped, Speed is left unchanged and
            // both callbacks still run.
            while (expired < timeIncrease)
            {
                expired += Time.deltaTime;
                // Mathf.Lerp clamps the fraction to 1, so an overshoot on the last frame lands
                // exactly on targetSpeed.
                Speed = Mathf.Lerp(startSpeed, targetSpeed, expired / timeIncrease);
                yield return null;
            }

            if (afterCallback != null)
            {
                afterCallback();
            }
        }
    }
}
