/*
 * Shifts a text object sideways by the change in its character count since the last Justify call.
 */
using UnityEngine;

namespace Mivezo.UI.Popup
{
    public class TextJustificatorUI : MonoBehaviour
    {
        [SerializeField]
        TextMesh text;

        [SerializeField]
        float offsetFactor = 2.25f;

        [SerializeField]
        int initTextLength = 4;
        
        void Start ()
        {

        }

        public void Justify()
        {
            // Growing from 4 to 6 characters with characterSize 0.1 gives 0.1 * 2 * 2.25 = 0.45 to
            // the left; shorter text moves right.
            float offset = text.characterSize * (text.text.Length-initTextLength) * offsetFactor;

            transform.localPosition += Vector3.left * offset;

            initTextLength = text.text.Length;
        }
    }
}
