using System;
using System.Collections.Generic;
using SyroLio.Core;
using SyroLio.UI.Commands;
using UnityEngine;

namespace SyroLio.UI {
  // Loads one scene at a time: the scene is a new object named after the controller's [UISceneName] holding the controller,
  // made once the engine has unloaded the previous scene's objects at the end of the frame. Opens pop-ups over it.
  public static class UIManager {
    private const string kWarningTitle = "Warning";
    private const string kOkLabel = "OK";

    private static readonly List<UIPopUpController> _popUps = new List<UIPopUpController>();
    private static UISceneController _currentSceneController;
    private static Type _sceneToLoad;
    private static object[] _sceneArgs;

    static UIManager() {
      PlayerLoop.LevelLoaded += OnLevelLoaded;
    }

    public static UISceneController CurrentSceneController {
      get { return null == _currentSceneController ? null : _currentSceneController; }
    }

    // The pop-ups of the current scene that are still open.
    public static UIPopUpController[] PopUps {
      get {
        _popUps.RemoveAll(popUp => null == popUp || popUp.IsClosed);
        return _popUps.ToArray();
      }
    }

    // While shown, the screen below takes no input (the console's taps are refused).
    public static bool IsBlocked { get; private set; }

    public static string GetSceneName(Type sceneControllerType) {
      var attributes = (UISceneNameAttribute[])sceneControllerType.GetCustomAttributes(typeof(UISceneNameAttribute), true);
      return attributes.Length > 0 ? attributes[0].Name : sceneControllerType.Name;
    }

    public static void Load(Type sceneControllerType, params object[] args) {
      _sceneToLoad = sceneControllerType;
      _sceneArgs = args ?? new object[0];
      Application.LoadLevel(GetSceneName(sceneControllerType));
    }

    public static void LoadScene<T>(params object[] args) where T : UISceneController {
      Load(typeof(T), args);
    }

    private static void OnLevelLoaded(string sceneName) {
      var type = _sceneToLoad;
      if (null == type) {
        return;
      }
      _sceneToLoad = null;
      _popUps.Clear();
      var controller = (UISceneController)new GameObject(sceneName).AddComponent(type);
      controller.Args = _sceneArgs;
      _currentSceneController = controller;
    }

    public static T OpenPopUp<T>(params object[] args) where T : UIPopUpController {
      var popUp = new GameObject(typeof(T).Name).AddComponent<T>();
      popUp.Args = args ?? new object[0];
      _popUps.Add(popUp);
      return popUp;
    }

    // A pop-up with the text and an OK button; closed gets the dialog once OK is clicked.
    public static void ShowWarningDialog(string text, Action<PromptDialogCommand> closed = null) {
      var command = MonoCommand.Execute<PromptDialogCommand>(new PromptDialogCommand.Parameters(kWarningTitle, text, kOkLabel, null));
      if (null != closed) {
        command.AsyncToken.AddResponder(new Responder<PromptDialogCommand>(dialog => closed(dialog)));
      }
    }

    public static void ShowBlocker(bool isShowLoader) {
      IsBlocked = true;
    }

    public static void HideBlocker() {
      IsBlocked = false;
    }
  }
}
