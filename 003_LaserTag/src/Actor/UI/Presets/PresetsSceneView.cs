/*
 * Holds the list of presets and the back and create-new buttons that the presets states use
 * through View.
 */
using SyroLio.UI;
using SyroLio.UI.Controls;
using UnityEngine;
using UnityEngine.UI;

namespace LaserTag.Actor.UI.Presets {
		public sealed class PresetsSceneView : MGComponent {
				[SerializeField]
				internal MGDynamicList LstPresets;
				[SerializeField]
				internal ExtendedButton BtnBack;
				[SerializeField]
				internal Button BtnCreateNew;
		}
}
