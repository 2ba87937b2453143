/*
 * Singleton MonoBehaviour whose state machine runs the global server authentication and license
 * commands. Each public method starts a command and returns it, so callers can attach their own
 * responders. A successful authentication stores the command's result as SessionKey, which stays
 * null until then.
 */
using Edge.Services;

using LaserTag.GlobalServer.Commands;
using LaserTag.GlobalServer.Core;

using SyroLio.Core;

using UnityEngine;

namespace LaserTag.GlobalServer
{
	public sealed class GlobalServerSecurityController : MonoSingleton<GlobalServerSecurityController>, IStateMachineContainer
	{
		public readonly StateMachine StateMachine;

		public GlobalServerSecurityController()
		{
			SessionKey = null;
			StateMachine = new StateMachine(this);
		}

		public string SessionKey { get; private set; }

		protected override void Init()
		{
			base.Init();
			gameObject.name = "Global Server";
		}

		public void Next(StateCommand previousState)
		{
		}

		#region IStateMachineContainer implementation

		public GameObject GameObject
		{
			get { return gameObject; }
		}

		#endregion

		public StateCommand Authenticate(string login, string password)
		{
			// The password is prefixed with the digit 2 before it is sent, so "secret" becomes
			// "2secret".
			password = string.Format("{0}{1}", 2, password);
			StateCommand command = StateMachine.Execute<AuthenticateCommand>(new AuthenticateCommand.Input(login, password));
			// This responder has only a success callback, so a failed authentication leaves
			// SessionKey unchanged.
			command.AsyncToken.AddResponder(new Responder<StateCommand>(OnAuthenticateSuccess));
			return command;
		}

		public StateCommand GetLicense(string key)
		{
			// The license calls send this machine's MAC address from LicenseService along with the
			// key. GetUsedLicensesCount sends only the key.
			return StateMachine.Execute<GetLicenseCommand>(new GetLicenseCommand.Input(LicenseService.GetMacAddress(), key));
		}

		public StateCommand RevokeLicense(string key)
		{
			return StateMachine.Execute<RevokeLicenseCommand>(new RevokeLicenseCommand.Input(LicenseService.GetMacAddress(), key));
		}

		public StateCommand GetUsedLicensesCount(string key)
		{
			return StateMachine.Execute<GetUsedLicensesCountCommand>(new GetUsedLicensesCountCommand.Input(key));
		}

		private void OnAuthenticateSuccess(StateCommand command)
		{
			SessionKey = (command as AuthenticateCommand).Result;
		}
	}
}
