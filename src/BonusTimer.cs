/*
 * Drives a bonus bar's fill sprite in two modes: DoStart tweens FillAmount from 1 to 0 over the
 * given seconds, while DoStartShield sets a stepped value that DeductPart lowers one step at a
 * time. Update copies FillAmount to the sprite each frame, so both modes only change the field.
 * Stop and Pause act on the HOTween tweens whose target is this component.
 */
using Holoville.HOTween;
using UnityEngine;

    public class BonusTimer : MonoBehaviour
    {

        [SerializeField]
        UISprite _sprtFill;
        [SerializeField]
        UISprite _bonusTypeSprt;
        [HideInInspector]
        public float FillAmount;

        private float _amountPart;

        public bool IsActive;

        public void DoStart(float sec, string spriteName = "")
        {
            // Kills a running fill tween first so the old tween doesn't keep writing FillAmount
            // alongside the new one.
            if(HOTween.IsTweening(this))
            {
                Stop();
            }
            IsActive = true;

            if(!string.IsNullOrEmpty(spriteName))
            {
                _bonusTypeSprt.spriteName = spriteName;
            }

            FillAmount = 1f;
            HOTween.To(this, sec, new TweenParms().Prop("FillAmount", 0f));
        }

        public void DoStartShield(int upLimit, int current, string spriteName = "")
        {
            if (HOTween.IsTweening(this))
            {
                Stop();
            }

            if (current > upLimit)
            {
                Debug.LogWarning("current value can't be bigger than up limit");
            }
            
            IsActive = true;

            if (!string.IsNullOrEmpty(spriteName))
            {
                _bonusTypeSprt.spriteName = spriteName;
            }

            // Example: upLimit 4 and current 3 give a step of 0.25 and FillAmount 0.75; each
            // DeductPart then removes another 0.25.
            _amountPart = 1f / upLimit;
            FillAmount = 1f - _amountPart * (upLimit - current);
        }

        public void Pause(bool isPause)
        {
            if (isPause)
            {
                HOTween.Pause(this);
            }
            else
            {
                HOTween.Play(this);
            }
        }

        public void DeductPart()
        {
            FillAmount -= _amountPart;
        }

        void Update()
        {
            _sprtFill.fillAmount = FillAmount;
        }

        public void Stop()
        {
            HOTween.Kill(this);
            IsActive = false;
        }

    }
