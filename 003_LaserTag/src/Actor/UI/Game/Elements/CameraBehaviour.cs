/*
 * Shows the device camera on a screen object and scans the feed for QR codes. Initialize asks for
 * webcam permission, picks a camera by facing, and builds a WebCamTexture. It then leaves the
 * texture stopped until scanning starts. IsActive is the screen renderer's enabled flag, and every
 * start and stop decision reads it. StartScan plays the texture and puts DecodeQrCodeCommand on
 * the state machine. A decoded message raises QrCodeDecoded and hides the screen. StopScan swaps
 * in a plain StateCommand and stops the texture.
 */
using System;
using System.Collections;
using LaserTag.Actor.Domain;
using LaserTag.Actor.Services;
using LaserTag.Actor.UI.Commands;
using SyroLio.Core;
using SyroLio.UI;
using UnityEngine;

namespace LaserTag.Actor.UI.Game.Elements
{
	public class CameraBehaviour : MGComponent, IStateMachineContainer
	{
		private const string TEXT_CAN_NOT_CONNECT_TO_CAMERA = "Can not connect to camera";

		public Action<string> QrCodeDecoded;

		/// <summary>
		/// Runs the QR decoding state; replacing its state is how scanning is cancelled.
		/// </summary>
		public readonly StateMachine StateMachine;

		private WebCamTexture _cameraTexture;

		/// <summary>
		/// Screen rotation captured at setup; OnUpdate applies the camera's rotation on top of it,
		/// never cumulatively.
		/// </summary>
		private Quaternion _baseRotation;

		private bool _isFrontFacingCamera;

		[SerializeField]
		private GameObject _camScreen;

		public CameraBehaviour()
		{
			StateMachine = new StateMachine(this);
			_isFrontFacingCamera = false;
		}

		protected override void OnStart()
		{
			base.OnStart();
			// Starting hidden means Initialize starts a scan only if IsActive was switched on
			// while permission was pending.
			IsActive = false;
			StartCoroutine(Initialize());
		}

		public bool IsFrontFacingCamera
		{
			get { return _isFrontFacingCamera; }
			// Picks the first device whose facing matches, or devices[0] when none does. The field
			// is then overwritten with the chosen device's real facing, so it may differ from the
			// value set. An empty device list makes devices[0] throw IndexOutOfRangeException.
			set
			{
				_isFrontFacingCamera = value;

				if (null == _cameraTexture)
				{
					return;
				}

				WebCamDevice device = WebCamTexture.devices[0];

				foreach (WebCamDevice eachDevice in WebCamTexture.devices)
				{
					if (IsFrontFacingCamera == eachDevice.isFrontFacing)
					{
						device = eachDevice;
						break;
					}
				}
				_isFrontFacingCamera = device.isFrontFacing;
				
				_cameraTexture.deviceName = device.name;
				// An active scan is restarted so the new device takes effect.
				if (IsActive)
				{
					StopScan();
					StartScan();
				}
			}
		}

		private IEnumerator Initialize()
		{
			yield return Application.RequestUserAuthorization(UserAuthorization.WebCam);
			if (Application.HasUserAuthorization(UserAuthorization.WebCam))
			{
				WebCamDevice device = WebCamTexture.devices[0];
			
				foreach (WebCamDevice eachDevice in WebCamTexture.devices)
				{
					if (IsFrontFacingCamera == eachDevice.isFrontFacing)
					{
						device = eachDevice;
						break;
					}
				}
				_isFrontFacingCamera = device.isFrontFacing;
				
				// The texture is requested at 768 by 1024 and 30 frames per second.
				_cameraTexture = new WebCamTexture(device.name, 768, 1024, 30);
				_camScreen.GetComponent<Renderer>().material.mainTexture = _cameraTexture;

				_baseRotation = _camScreen.transform.rotation;

				_cameraTexture.Play();
				// Playing then stopping leaves the texture stopped; only StartScan plays it for
				// scanning.
				_cameraTexture.Stop();

				if (IsActive)
				{
					StartScan();
				}
			}
			else
			{
				MonoLog.Log(MonoLogChannel.Exceptions, TEXT_CAN_NOT_CONNECT_TO_CAMERA);
			}
		}

		public bool IsActive
		{
			get
			{
				return _camScreen.GetComponent<Renderer>().enabled;
			}

			private set
			{
				_camScreen.GetComponent<Renderer>().enabled = value;
			}
		}

		public void Next(StateCommand previousState)
		{
		}

		public GameObject GameObject
		{
			get
			{
				return gameObject;
			}
		}

		protected override void OnUpdate()
		{
			base.OnUpdate();

			if (null != _cameraTexture && IsActive)
			{
				// Example: a videoRotationAngle of 90 turns the screen 90 degrees about Y from its
				// base rotation.
				_camScreen.transform.rotation = _baseRotation * Quaternion.AngleAxis(_cameraTexture.videoRotationAngle, Vector3.up);
			}
		}

		public void SwitchCameraEnabling()
		{
			IsActive = !IsActive;

			// Switching on before Initialize has built the texture takes the else branch;
			// Initialize later starts the scan because IsActive is already true.
			if (IsActive && null != _cameraTexture)
			{
				StartScan();
			}
			else
			{
				StopScan();
			}
		}

		private void OnQrCodeDetected(StateCommand command)
		{
			QrCodeDecoded.SafeInvoke((command as DecodeQrCodeCommand).DecodedMessage);
			// Hiding the screen turns IsActive false, so OnUpdate stops rotating it.
			IsActive = false;

			MonoSingleton<SoundManager>.Instance.PlaySound(SoundName.kQRCodeDetected);
		}

		private void StartScan()
		{
			if (IsActive && null != _cameraTexture)
			{
				_cameraTexture.Play();
				StateMachine.ApplyState<DecodeQrCodeCommand>(_cameraTexture).AsyncToken.AddResponder(new Responder<StateCommand>(OnQrCodeDetected));
			}
		}

		private void StopScan()
		{
			StateMachine.ApplyState<StateCommand>();
			if (null != _cameraTexture)
			{
				_cameraTexture.Stop();
			}
		}

		/// <summary>
		/// After this _camScreen is null, so IsActive and anything that reads it would throw.
		/// </summary>
		public void Stop()
		{
			StopScan();
			StopAllCoroutines();
			_cameraTexture = null;
			_camScreen.gameObject.SetActive(false);
			_camScreen = null;
		}

		/// <summary>
		/// Raises QrCodeDecoded with a message that did not come from the camera.
		/// </summary>
		internal void FireQrCodeDetected(string message)
		{
			QrCodeDecoded.SafeInvoke(message);
		}
	}
}
