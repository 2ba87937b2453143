/*
 * Decodes a QR code from the command's texture on a background thread. Every 0.2 seconds the
 * scheduled update copies pixels from a Texture2D, or from a webcam only when it produced a new
 * frame, into a shared field. The worker thread decodes the latest pixels every 200 ms until it
 * gets a result. The next update publishes the result's text and finishes. Releasing the command
 * aborts the thread.
 */
#region Usings

using SyroLio.Core;
using UnityEngine;
using System.Threading;
using ZXing;

#endregion

namespace LaserTag.Actor.UI.Commands
{
	public sealed class DecodeQrCodeCommand : StateWithTypeCommand<Texture>
	{
		public string DecodedMessage { get; private set; }

		private Thread _qrThread;
		private Color32[] _pixels;
		private Result _decodedResult;
		private int _width, _height;

		protected override void OnStart(params object[] args)
		{
			base.OnStart(args);

			_decodedResult = null;
			_pixels = null;

			_qrThread = new Thread(DecodeQR);
			_qrThread.Start();

			// Size is read after the thread starts, but the worker decodes only once pixels exist,
			// and those are first set by a scheduled update.
			_width = Controller.width;
			_height = Controller.height;

			ScheduleUpdate(0.2f, true);
		}

		protected override void OnReleaseResourcesWithModel ()
		{
			base.OnReleaseResourcesWithModel ();
			if (_qrThread != null) { 
				_qrThread.Abort (); 
				_qrThread = null;
			}
		}

		protected override void OnScheduledUpdate()
		{
			base.OnScheduledUpdate();

			// A webcam that is stopped or has no new frame leaves the previous pixels in place.
			if (Controller is WebCamTexture && (Controller as WebCamTexture).isPlaying && (Controller as WebCamTexture).didUpdateThisFrame)
			{
				_pixels = (Controller as WebCamTexture).GetPixels32();
			}
			else if (Controller is Texture2D)
			{
				_pixels = (Controller as Texture2D).GetPixels32();
			}

			// The result is written by the worker thread and picked up here on the next update.
			if (_decodedResult != null)
			{
				DecodedMessage = _decodedResult.Text;
				MonoLog.Log(MonoLogChannel.QRCode, "Decoded message " + _decodedResult.Text);
				FinishCommand();
			}
			else
			{
				MonoLog.Log(MonoLogChannel.QRCode, "Not recognize message");
			}
		}

		private void DecodeQR()
		{
			// Rotation and the slower thorough search are both off, so each decode attempt stays
			// cheap.
			var barcodeReader = new BarcodeReader { AutoRotate = false };
			barcodeReader.Options.TryHarder = false;

			// The loop ends only on a successful decode; otherwise it runs until the thread is
			// aborted.
			while (_decodedResult == null)
			{
				try
				{
					if (_pixels != null)
					{
						_decodedResult = barcodeReader.Decode(_pixels, _width, _height);
					}
					Thread.Sleep(200);
				}
				catch
				{
					Thread.Sleep(200);
				}
			}
		}

	}
}
