using SyroLio.Core;

namespace SyroLio.UI {
  // A view of a model: OnApplyModel when the model is set, OnModelChanged then and on each of the model's changes.
  public abstract class MGComponentWithModel<T> : MGComponent, IObserver where T : Observable {
    private T _model;

    public T Model {
      get { return _model; }
      set {
        if (null != _model) {
          _model.RemoveObserver(this);
        }
        _model = value;
        if (null != _model) {
          _model.AddObserver(this);
        }
        OnApplyModel(_model);
        if (null != _model) {
          OnModelChanged(_model);
        }
      }
    }

    protected virtual void OnApplyModel(T model) {
    }

    protected virtual void OnModelChanged(T model) {
    }

    public void OnObjectChanged(Observable observable) {
      OnModelChanged(_model);
    }

    protected override void OnReleaseResources() {
      base.OnReleaseResources();
      if (null != _model) {
        _model.RemoveObserver(this);
      }
    }
  }
}
