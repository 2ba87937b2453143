/*
 * Binds the in-game screen to its model and keeps the health readouts in step with it. Its
 * serialized fields give the game states access to the buttons, camera, reconnect panel and health
 * bar, and the states attach their own handlers to them. Binding sets the bar from the current
 * health once. Each later model change rewrites the text and updates the bar through a second
 * SetValue overload.
 */
using LaserTag.Actor.UI.Components;
using LaserTag.Actor.UI.Game.Elements;
using SyroLio.UI;
using UnityEngine;
using UnityEngine.UI;

namespace LaserTag.Actor.UI.Game
{
    internal sealed class GameSceneView : MGComponentWithModel<GameSceneModel>
    {
        /// <summary>
        /// Renders current health over configured maximum: with Health 75 and Settings.Health 100
        /// the label reads "75/100".
        /// </summary>
        private const string kHealthFormat = "{0}/{1}";

        [SerializeField]
        internal ToogleButton BtnToogle;
        [SerializeField]
        internal ExtendedButton BtnBack;
        [SerializeField]
        internal Text TxtHealth;
        [SerializeField]
        internal Button BtnAttack;
        [SerializeField]
        internal Button BtnRespawn;
        [SerializeField]
        internal Button BtnExplode;
        [SerializeField]
        internal Button BtnLock;
        [SerializeField]
        internal Button BtnRevive;
        [SerializeField]
        internal Button BtnScan;
        [SerializeField]
        internal Button BtnReconntect;
        [SerializeField]
        internal GameObject GoSwingAttack;
        [SerializeField]
        internal CameraBehaviour CameraBehaviour;
        [SerializeField]
        internal GameObject ReconnectHolder;
        [SerializeField]
        private HealtsBarView _healthsBar;

        /// <summary>
        /// A null model only goes to the base class, so the bar keeps its previous value until a
        /// non-null model is bound.
        /// </summary>
        protected override void OnApplyModel(GameSceneModel model)
        {
            base.OnApplyModel(model);

            if (null != model)
            {
                _healthsBar.SetValue(model.Health, model.Health, false);
            }
        }

        /// <summary>
        /// There is no null check here, so this must only run with a bound model whose Settings is
        /// set.
        /// </summary>
        protected override void OnModelChanged(GameSceneModel model)
        {
            TxtHealth.text = string.Format(kHealthFormat, model.Health, model.Settings.Health);
            _healthsBar.SetValue(model.Health, true);
        }
    }
}
