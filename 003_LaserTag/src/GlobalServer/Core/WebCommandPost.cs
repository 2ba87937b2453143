/*
 * Sends a form POST to ServicesEndpoint and turns the reply into a typed result, as a state
 * command. OnStart takes the first argument as the input. Execute has the subclass fill the form
 * and then starts an asynchronous upload. The completion callback stores the raw bytes or an Error
 * and calls ForceUpdate. The next scheduled update runs AdaptResponse and DoProcessResponse on
 * those bytes. The command finishes once Result is non-null, and subclasses set Result in
 * DoProcessResponse.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Net;


using SyroLio.Core;

using SimpleJson;

namespace LaserTag.GlobalServer.Core {
  public abstract class WebCommandPost<TRequestInput, TResponse, TResult> : AWebCommand, IWebCommandPost {
    #region Private Members
    /// <summary>
    /// Form values that are built in Execute and passed to the upload.
    /// </summary>
    private NameValueCollection _request;
    /// <summary>
    /// Carries the reply bytes from the completion callback to the scheduled update.
    /// ProcessResponse sets it back to null when it takes the bytes, so each reply is processed
    /// only once.
    /// </summary>
    private byte[] _responseBytes;
    #endregion
    #region Public Methods and Operators
    protected abstract void DoPrepareRequest(NameValueCollection request, TRequestInput input);
    protected abstract TResponse AdaptResponse(byte[] bytes);
    protected abstract void DoProcessResponse(TResponse response);

    public TResult Result { get; protected set; }

    public object GetResult() {
      return Result;
    }
    #endregion
    #region Overrides of StateCommand
    protected override void OnStart(object[] args) {
      base.OnStart(args);
      // With no arguments the input is default(TRequestInput), which is null for reference types.
      TRequestInput input = args.Length > 0 ? (TRequestInput)args[0] : default(TRequestInput);
      Execute(input);
    }

    protected override void OnScheduledUpdate() {
      base.OnScheduledUpdate();
      if (_responseBytes != null) {
        ProcessResponse();
      }
      if (Result != null) {
        FinishCommand(Error == null);
      }
    }
    #endregion

    private void Execute(TRequestInput input) {
      WebClient client = new WebClient();
      client.UploadValuesCompleted += OnResponse;
      _request = new NameValueCollection();
      DoPrepareRequest(_request, input);
      client.UploadValuesAsync(new Uri(ServicesEndpoint), "POST", _request);
      // Only the field names are logged, and each value is replaced by "***".
      MonoLog.Log(MonoLogChannel.GS_Out, SimpleJson.SimpleJson.SerializeObject(_request.AllKeys.ToDictionary(k => k, k => "***")));
    }

    private void OnResponse(object sender, UploadValuesCompletedEventArgs e) {
      // A reply that arrives after the command has stopped running is dropped.
      if (!IsRunning) {
        return;
      }
      if (e.Error != null) {
        MonoLog.Log(MonoLogChannel.GlobalServer, "Error in communication with server.", e.Error);
        Error = new CommandException("Server error. " + e.Error.Message, e.Error);
        ForceUpdate();
        return;
      }
      try {
        // Reading e.Result rethrows the failure of the operation (for example after a cancel), so
        // it sits inside the try.
        _responseBytes = e.Result;
      } catch (Exception exc) {
        MonoLog.Log(MonoLogChannel.GlobalServer, "Unable to parse response", exc);
        Error = new CommandException("Unable to parse response");
      }
      ForceUpdate();
    }

    private void ProcessResponse() {
      // The field is cleared before parsing, so a reply that fails to adapt is not tried again on
      // the next update.
      byte[] bytes = _responseBytes;
      _responseBytes = null;
      TResponse response;
      try {
        response = AdaptResponse(bytes);
      } catch (Exception exc) {
        MonoLog.Log(MonoLogChannel.GlobalServer, "Unable to parse response", exc);
        Error = new CommandException("Unable to parse response");
        FinishCommand(false);
        return;
      }
      try {
        DoProcessResponse(response);
      } catch (Exception exc) {
        MonoLog.Log(MonoLogChannel.GlobalServer, "Unable to process response", exc);
        Error = new CommandException("Unable to process response");
        FinishCommand(false);
        return;
      }
      // Asks for another update pass, so that OnScheduledUpdate can see the Result that
      // DoProcessResponse set and finish the command.
      ForceUpdate();
    }
  }
}
