/*
 * Lock overlay whose canvas renders through the PopUpCamera. Its mode is either fully dark with
 * the unlock button disabled, or half-transparent with the button usable.
 */
using SyroLio.UI;
using UnityEngine;
using UnityEngine.UI;

namespace LaserTag.Actor.UI.Game.Elements
{
    public sealed class LockScreenView : MGComponent
    {
        [SerializeField] internal Button BtnUnlock;

        [SerializeField] private Image  _imgBackground;

        [SerializeField] private Canvas _canvas;

        private readonly Color32 _darcnessColor = new Color32(0, 0, 0, 255);
        /// <summary>
        /// Alpha 125 of 255 leaves the game partly visible behind the overlay.
        /// </summary>
        private readonly Color32 _lowDarcnessColor = new Color32(94, 84, 84, 125);

        public LockScreenView()
        {

        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // Looked up again on every enable, so the canvas follows whichever PopUpCamera exists
            // at that moment.
            _canvas.worldCamera = FindObjectOfType<PopUpCamera>().GetComponent<Camera>();
        }

        public void SetScreenMode(bool isDarkness)
        {
            _imgBackground.color = isDarkness ? _darcnessColor : _lowDarcnessColor;
            
            BtnUnlock.interactable = !isDarkness;
        }
    }
}
