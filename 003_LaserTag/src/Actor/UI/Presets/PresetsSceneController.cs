/*
 * The scene that lists the saved presets. The controller also serves as the list's data source:
 * Model keeps the entries whose IsPreset is set and sorts them by name. GetListRow reuses dequeued
 * rows or creates new ones and binds each to a model by index. Row events are forwarded through
 * PresetSelected and PresetChanged, which the ready state listens to. Startup applies the
 * initialize state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LaserTag.Actor.Domain.Settings;
using LaserTag.Actor.Triggers;
using LaserTag.Actor.UI.Presets.Items;
using LaserTag.Actor.UI.Presets.States;
using SyroLio.Core;
using SyroLio.UI;
using SyroLio.UI.Controls;
using UnityEngine;

namespace LaserTag.Actor.UI.Presets {
		[UISceneName("Presets")]
		[WaitForAppReadyTrigger]
		public sealed class PresetsSceneController : UILaserTagSceneController, IMGDynamicListController {
				public List<GameSettingsModel> Model {
						// A new filtered, sorted list is built on every access, so it does not
						// follow the order of AppModel.Presets. The preset at index 0 need not
						// come first here.
						get { return AppModel.Instance.Presets.Where((preset) => preset.IsPreset).OrderBy((preset) => preset.Name).ToList(); }
				}

				public Action<GameSettingsModel> PresetSelected;
				public Action<GameSettingsModel> PresetChanged;
				[SerializeField]
				internal PresetsSceneView View;

				protected override void OnStart(params object[] args) {
						base.OnStart(args);
						StateMachine.ApplyState<PresetsInitializeState>();
				}

				protected override void OnReleaseResources() {
						base.OnReleaseResources();
						// Rows still in RowList are detached, so the controller stops receiving
						// their events.
						foreach (PresetViewItem item in View.LstPresets.RowList) {
								item.Changed -= OnItemChanged;
								item.Selected -= OnItemSelected;
						}
				}

				public MGMonoBehaviour GetListRow(MGDynamicList list, int rowIndex) {
						PresetViewItem item = (PresetViewItem)list.DequeueRow();
						// Handlers are attached only to new rows. Reused rows already carry them,
						// so this avoids invoking a handler twice.
						if (null == item) {
								item = PrefabFactory.CreateInstance<PresetViewItem>();
								item.Changed += OnItemChanged;
								item.Selected += OnItemSelected;
						}

						item.Model = Model[rowIndex];
						return item;
				}

				public int GetListRowCount() {
						return Model.Count;
				}

				private void OnItemChanged(GameSettingsModel model) {
						PresetChanged.SafeInvoke(model);
				}

				private void OnItemSelected(GameSettingsModel model) {
						PresetSelected.SafeInvoke(model);
				}
		}
}
