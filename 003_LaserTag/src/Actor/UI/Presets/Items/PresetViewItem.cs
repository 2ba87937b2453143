/*
 * A list row for one preset. It shows the preset's name and a check mark when the preset sits at
 * index 0 of AppModel.Presets. It forwards its select and change button clicks, with its model,
 * through Selected and Changed.
 */
using System;
using LaserTag.Actor.Domain.Settings;
using SyroLio.UI;
using UnityEngine;
using UnityEngine.UI;

namespace LaserTag.Actor.UI.Presets.Items {
		public sealed class PresetViewItem : MGComponentWithModel<GameSettingsModel> {
				public Action<GameSettingsModel> Selected;
				public Action<GameSettingsModel> Changed;

				[SerializeField]
				private GameObject _goChecked;
				[SerializeField]
				private Text _txtName;
				[SerializeField]
				private Button _btnSelect;
				[SerializeField]
				private Button _btnChange;

				protected override void OnStart() {
						base.OnStart();
						_btnSelect.onClick.AddListener(OnBtnSelectClick);
						_btnChange.onClick.AddListener(OnBtnChangeClick);
				}

				protected override void OnReleaseResources() {
						base.OnReleaseResources();
						_btnSelect.onClick.RemoveAllListeners();
						_btnChange.onClick.RemoveAllListeners();
				}

				protected override void OnApplyModel(GameSettingsModel model) {
						base.OnApplyModel(model);
						// A null model leaves the previous name and check state untouched.
						if (null != model) {
								// This needs Presets to be non-empty. The row is checked only when
								// its model equals the preset at the front of the list.
								_goChecked.SetActive(AppModel.Instance.Presets[0].Equals(model));
								_txtName.text = model.Name;
						}
				}

				/// <summary>
				/// Left empty, so change notifications do nothing here, and the row redraws only
				/// when a model is assigned again.
				/// </summary>
				protected override void OnModelChanged(GameSettingsModel model) {

				}

				private void OnBtnSelectClick() {
						Selected.SafeInvoke(Model);
				}

				private void OnBtnChangeClick() {
						Changed.SafeInvoke(Model);
				}
		}
}
