using TMPro;
using UnityEngine;

namespace com.ixvoto.gameplay.ui
{
    /// <summary>
    /// One six-sided die on screen: shows a random face each frame while rolling, then the face
    /// it is stopped on.
    /// </summary>
    public class DieRoller6Sided : MonoBehaviour
    {
        [SerializeField]
        private TMP_Text faceText = null;

        private bool rolling;

        public void StartRolling()
        {
            rolling = true;
        }

        public void StopDie(int value)
        {
            rolling = false;
            faceText.text = value.ToString();
        }

        private void Update()
        {
            if (rolling)
            {
                faceText.text = Random.Range(1, 7).ToString();
            }
        }
    }
}
