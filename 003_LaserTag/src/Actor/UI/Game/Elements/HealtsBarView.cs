/*
 * Draws health as 20 segments laid out 30 units apart, starting at x 20. The value is mapped to a
 * target segment index, and the segments from 0 up to that index are shown. With animation, a
 * repeating update moves the shown index one step at a time toward the target. Without it, the
 * segments switch at once. Each step recolours all segments and the frame, using the target's
 * share of the bar.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SyroLio.Core;
using SyroLio.UI;

namespace LaserTag.Actor.UI.Game.Elements
{
	public sealed class HealtsBarView : MonoScheduledBehaviour
	{
		private const float ANIMATING_TIME  = 1;
		private const int   SHIFT_X         = 30;
		private const int   DIVISION_NUMBER = 20;
		private const int   STRAT_DIVISION_POS_X = 20;
		private const int   DIVISION_POS_Y = 0;
		private const int   DIVISION_IN_LOW_ALPHA_NUMBER = 7;

		[SerializeField]
		private Image _barFrame;

		private readonly List<HealthsDivision>	_divisions;
		private readonly Color32[]           _divisionsColors = new Color32[]
											   {
												   new Color32(65, 137, 64, 255),
												   new Color32(172, 67, 42, 255),
												   new Color32(179, 201, 44, 255)
											   };
		private readonly Color32[]           _frameColors     = new Color32[]
											   {
												   new Color32(49, 85, 104, 255),
												   new Color32(172, 67, 42, 255),
												   new Color32(49, 85, 104, 255)
											   };
		/// <summary>
		/// Thresholds on the target index divided by 19: up to 0.4 selects the second colour entry,
		/// up to 0.75 the third, and above that the first.
		/// </summary>
		private readonly float[]             _colorsPercentSteps    = new float[] { 0.4f, 0.75f };

		/// <summary>
		/// Index of the highest segment currently shown; it trails _targetDivisionNumber during
		/// animation.
		/// </summary>
		private int _currentDivisionNumber;
		private int _targetDivisionNumber;

		private float _valuePerDivision;

		public HealtsBarView()
		{
			_divisions = new List<HealthsDivision>();
		}

		public void SetValue(int value, int maxValue,
							 bool withAnim = true)
		{
			// Example: maxValue 100 gives 5 per segment. The two-argument overload relies on this
			// field having been set here first, and before that it is 0.
			_valuePerDivision = maxValue / (float)DIVISION_NUMBER;
			SetValue(value, withAnim);
		}

		public void SetValue(int value, bool withAnim = true)
		{
			// Segments are created lazily on the first value, so the bar is built once.
			if (_divisions.Count == 0)
			{
				CreateDivisions();
			}

			CalculateTargetDivisionNumber(value);

			if (withAnim)
			{
				// The step interval shrinks as the target grows, which keeps the animation near
				// one second. Example: target 7 gives 0.125 s per step.
				ScheduleUpdate(ANIMATING_TIME / (_targetDivisionNumber + 1), true);
			}
			else
			{
				_currentDivisionNumber = _targetDivisionNumber;
				for (int i = 0; i < _divisions.Count; ++i)
				{
					// Uses >=, so segment 0 stays visible even at a target of 0.
					_divisions[i].SetActive(_currentDivisionNumber >= i);
				}

				UpdateDivisionsColor();
			}
		}

		protected override void OnScheduledUpdate()
		{
			base.OnScheduledUpdate();
			// Example, current 0 and target 3: the steps show segments 0, 1 and 2. The equal
			// branch then shows segment 3 and stops. Going down from 7 to 3 hides segments 7 to 4
			// and finally re-shows 3.
			if (_currentDivisionNumber != _targetDivisionNumber)
			{
				//We desable or add new division.
				if (_currentDivisionNumber > _targetDivisionNumber)
				{
					//Desable
					_divisions[_currentDivisionNumber].SetActive(false);
					_currentDivisionNumber--;
				}
				else
				{
					_divisions[_currentDivisionNumber].SetActive(true);
					_currentDivisionNumber++;
				}

				UpdateDivisionsColor();
			}
			else
			{
				_divisions[_currentDivisionNumber].SetActive(true);
				UnscheduleUpdate();
			}
		}

		/// <summary>
		/// Zeroes both indices and hides every segment.
		/// </summary>
		private void ResetParams()
		{
			_currentDivisionNumber = 0;
			_targetDivisionNumber  = 0;

			for (int i = 0; i < _divisions.Count; ++i)
			{
				_divisions[i].SetActive(false);
			}
		}

		private void CreateDivisions()
		{
			for (int i = 0; i < DIVISION_NUMBER; ++i)
			{
				var divisionInstance = PrefabFactory.CreateInstance<HealthsDivision>();
				divisionInstance.gameObject.SetActive(true);
				divisionInstance.SetActive(false);
				divisionInstance.transform.SetParent(transform, false);
				divisionInstance.GetComponent<RectTransform>().anchoredPosition = new Vector2(STRAT_DIVISION_POS_X + i * SHIFT_X, DIVISION_POS_Y);
				_divisions.Add(divisionInstance);
			}
		}

		private void CalculateTargetDivisionNumber(int value)
		{
			// Example: value 37 with 5 per segment gives floor(7.4) = 7. A full 100 gives 20,
			// which is clamped to the last index, 19.
			_targetDivisionNumber = Mathf.FloorToInt(value / _valuePerDivision);
			_targetDivisionNumber = Mathf.Clamp(_targetDivisionNumber, 0, DIVISION_NUMBER - 1);
		}

		private void UpdateDivisionsColor()
		{
			var divisionColor = GetDivisionColor();

			for (int i = 0; i < _divisions.Count; ++i)
			{
				_divisions[i].ChangeMainColor(divisionColor);
				_divisions[i].ChangeAlpha(GetDivisionAlpha(i));
			}

			_barFrame.color = GetBarFrameColor();
		}

		private Color32 GetDivisionColor()
		{
			// Example: target 7 gives 0.37 and the second entry. Target 10 gives 0.53 and the
			// third. Target 15 gives 0.79 and falls through to the first.
			float hitPointsPercent = _targetDivisionNumber / ((float)DIVISION_NUMBER - 1);
			for (int i = 0; i < _colorsPercentSteps.Length; ++i)
			{
				if (_colorsPercentSteps[i] >= hitPointsPercent)
				{
					return _divisionsColors[i + 1];
				}
			}

			return _divisionsColors[0];
		}

		private Color32 GetBarFrameColor()
		{
			float hitPointsPercent = _targetDivisionNumber / ((float)DIVISION_NUMBER - 1);
			for (int i = 0; i < _colorsPercentSteps.Length; ++i)
			{
				if (_colorsPercentSteps[i] >= hitPointsPercent)
				{
					return _frameColors[i + 1];
				}
			}

			return _frameColors[0];
		}

		private float GetDivisionAlpha(int divisionIndex)
		{
			if (divisionIndex > _targetDivisionNumber)
			{
				return 0;
			}

			// Below a full bar, alpha is (target minus index) / 7. With target 10, segment 5 gets
			// 5/7 and segment 10 gets 0. A full bar gives every segment 1.
			if (_targetDivisionNumber < DIVISION_NUMBER - 1)
			{
				return (_targetDivisionNumber - divisionIndex) / (float)DIVISION_IN_LOW_ALPHA_NUMBER;
			}

			return 1;
		}
	}
}
