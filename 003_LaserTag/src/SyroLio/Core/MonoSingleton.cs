using UnityEngine;

namespace SyroLio.Core
{
  /// <summary>
  ///   One instance on its own persistent game object, made on first use of Instance, or by
  ///   Initialize when the class is marked [CustomInitializedMono].
  /// </summary>
  public abstract class MonoSingleton<T> : MonoScheduledBehaviour where T : MonoSingleton<T>
  {
    private static T _instance;

    public static T Instance
    {
      get
      {
        if (null == _instance && !typeof(T).IsDefined(typeof(CustomInitializedMonoAttribute), true)) {
          Initialize();
        }
        return _instance;
      }
    }

    public static void Initialize()
    {
      if (null == _instance) {
        new GameObject(typeof(T).Name).AddComponent<T>();
      }
    }

    private void Awake()
    {
      if (null != _instance) {
        return;
      }
      _instance = (T)this;
      DontDestroyOnLoad(gameObject);
      Init();
    }

    protected virtual void Init()
    {
    }

    protected override void Start()
    {
      base.Start();
      OnStart();
    }

    protected virtual void OnStart()
    {
    }

    protected override void OnReleaseResources()
    {
      base.OnReleaseResources();
      if (_instance == this) {
        _instance = null;
      }
    }
  }
}
