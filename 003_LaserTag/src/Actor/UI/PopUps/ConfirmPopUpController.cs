/*
 * A yes/no confirmation pop-up. OnStart reads a Params from its first argument, fills the title,
 * description and both button labels from it, and hooks up the two buttons. Either button stores a
 * boolean and closes the pop-up, so after closing, Result reads true for confirm and false for
 * cancel. OnReleaseResources removes the button listeners again.
 */
using SyroLio.UI;
using UnityEngine;
using UnityEngine.UI;

namespace LaserTag.Actor.UI.PopUps {
		public class ConfirmPopUpController : UIPopUpController {
				public class Params {
						public readonly string TitteText;
						public readonly string DescriptionText;
						public readonly string ConfirmButtonLabel;
						public readonly string CancelButttonLabel;

						/// <summary>
						/// The button labels are optional and default to "Ok" and "Cancel".
						/// </summary>
						public Params(string txtTittle, string txtDescription, string txtConfirm = "Ok", string txtCancel = "Cancel") {
								TitteText = txtTittle;
								DescriptionText = txtDescription;
								ConfirmButtonLabel = txtConfirm;
								CancelButttonLabel = txtCancel;
						}
				}

				/// <summary>
				/// Only a confirm click sets this to true, so a pop-up closed any other way reports
				/// false.
				/// </summary>
				private bool _result;

				[SerializeField]
				private Text _txtTittle;
				[SerializeField]
				private Text _txtDescription;
				[SerializeField]
				private ExtendedButton _btnConfirm;
				[SerializeField]
				private ExtendedButton _btnCancel;

				public override object Result {
						get { return _result; }
				}

				protected override void OnStart(params object[] args) {
						base.OnStart(args);
						_btnConfirm.onClick.AddListener(OnConfirmClick);
						_btnCancel.onClick.AddListener(OnCancelClick);

						// The caller must pass a Params as the first argument, because the as-cast
						// gives null for any other type.
						var param = args[0] as Params;
						_txtTittle.text = param.TitteText;
						_txtDescription.text = param.DescriptionText;
						_btnConfirm.Label.text = param.ConfirmButtonLabel;
						_btnCancel.Label.text = param.CancelButttonLabel;
				}

				protected override void OnReleaseResources() {
						base.OnReleaseResources();
						_btnConfirm.onClick.RemoveListener(OnConfirmClick);
						_btnCancel.onClick.RemoveListener(OnCancelClick);
				}

				private void OnConfirmClick() {
						_result = true;
						Close();
				}

				private void OnCancelClick() {
						_result = false;
						Close();
				}
		}
}
