/*
 * Runs a prompt dialog as a command. Starting opens the pop-up with the Parameters; the pop-up's
 * Closed event records which button closed it and finishes the command. If the pop-up is destroyed
 * without closing, OnUpdate finishes the command. If the command ends first, it closes the pop-up
 * itself.
 */
using SyroLio.Core;
using UnityEngine;

namespace SyroLio.UI.Commands {
  // Shows a dialog with a title, a text, an OK button and, when it has a label, a Cancel button; finishes on a click.
  public sealed class PromptDialogCommand : StateCommand {
    /// <summary>
    /// A null CancelLabel hides the Cancel button, which gives an OK-only dialog.
    /// </summary>
    public sealed class Parameters {
      public readonly string Title;
      public readonly string Text;
      public readonly string OkLabel;
      public readonly string CancelLabel;

      public Parameters(string title, string text, string okLabel, string cancelLabel) {
        Title = title;
        Text = text;
        OkLabel = okLabel;
        CancelLabel = cancelLabel;
      }
    }

    private PromptDialogPopUpController _popUp;

    /// <summary>
    /// True only when OK closed the dialog; false after Cancel or before any click.
    /// </summary>
    public bool IsPositiveClick { get; private set; }

    protected override void OnStart(params object[] args) {
      base.OnStart(args);
      // args[0] must be a Parameters, because the pop-up casts it on start.
      _popUp = UIManager.OpenPopUp<PromptDialogPopUpController>(args);
      _popUp.Closed += OnPopUpClosed;
    }

    protected override void OnUpdate() {
      base.OnUpdate();
      // The dialog went with its scene.
      if (IsRunning && null == _popUp) {
        // A destroyed pop-up compares equal to null in Unity, so this catches one removed without
        // Close.
        FinishCommand(false);
      }
    }

    protected override void OnReleaseResources() {
      base.OnReleaseResources();
      if (null != _popUp) {
        // Unsubscribed before Close so that closing here does not run OnPopUpClosed and finish the
        // command a second time.
        _popUp.Closed -= OnPopUpClosed;
        _popUp.Close();
      }
    }

    private void OnPopUpClosed(UIPopUpController popUp) {
      popUp.Closed -= OnPopUpClosed;
      // Result is the pop-up's bool: true for OK, false for Cancel.
      IsPositiveClick = (bool)popUp.Result;
      FinishCommand();
    }
  }

  internal sealed class PromptDialogPopUpController : UIPopUpController {
    [SerializeField]
    private UnityEngine.UI.Text _txtTitle;
    [SerializeField]
    private UnityEngine.UI.Text _txtText;
    [SerializeField]
    private ExtendedButton _btnOk;
    [SerializeField]
    private ExtendedButton _btnCancel;
    /// <summary>
    /// Stays false unless OK is clicked.
    /// </summary>
    private bool _result;

    public override object Result {
      get { return _result; }
    }

    protected override void OnStart(params object[] args) {
      base.OnStart(args);
      var parameters = (PromptDialogCommand.Parameters)args[0];
      _txtTitle.text = parameters.Title;
      _txtText.text = parameters.Text;
      _btnOk.Label.text = parameters.OkLabel;
      _btnOk.onClick.AddListener(OnOkClick);
      // Shown only when a cancel label was given.
      _btnCancel.gameObject.SetActive(null != parameters.CancelLabel);
      _btnCancel.Label.text = parameters.CancelLabel;
      _btnCancel.onClick.AddListener(OnCancelClick);
    }

    private void OnOkClick() {
      _result = true;
      Close();
    }

    private void OnCancelClick() {
      _result = false;
      Close();
    }
  }
}
