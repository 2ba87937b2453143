/*
 * Fills a set of circular bars as a countdown. Respawn sets a duration, and a frequently scheduled
 * update moves every bar from 0 toward 1 until that time has passed.
 */
using System;
using SyroLio.Core;
using UnityEngine;

namespace LaserTag.Actor.UI.Menu.MenuElements
{
	public sealed class AbilityBarBehaviour : MonoScheduledBehaviour
	{
		public Action OnClick;

		protected override void Start()
		{
			base.Start();
			ScheduleUpdate(0.01f, true);
		}

		public void Respawn(float respawnTime)
		{
			_respawnTime = respawnTime;
			_respawnFinishTime = DateTime.Now.AddSeconds(_respawnTime);
		}

		protected override void OnReleaseResources()
		{
			base.OnReleaseResources();
		}

		/// <summary>
		/// Each bar shows the elapsed share of the duration. After Respawn(10) and 4 s, 6 s remain,
		/// so 1 - 6/10 = 0.4. After the finish time the bars are no longer updated and keep their
		/// last value. Before any Respawn call, and after Respawn(0), the branch is never entered,
		/// so there is no division by zero.
		/// </summary>
		protected override void OnScheduledUpdate()
		{
			base.OnScheduledUpdate();
			if (_respawnFinishTime > DateTime.Now)
			{
				foreach (var bar in _barsProgress)
				{
					bar.Value = 1-(float)_respawnFinishTime.Subtract(DateTime.Now).TotalSeconds/_respawnTime;
				}
			}
		}


		#region Config
		[SerializeField]
		private CircleBarBehaviour[] _barsProgress;
		#endregion

		#region State
		private DateTime _respawnFinishTime;
		private float _respawnTime;
		#endregion

	}
}
