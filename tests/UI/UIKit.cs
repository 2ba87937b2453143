/*
 * Test doubles for the UI tests: a controller trigger that holds a scene's start until the test
 * calls it, a diagnostic attribute counting its start, update and release calls, scene and pop-up
 * controllers, components for the tab and list tests, a row source for MGDynamicList, and a view
 * bound to an Observable model. The counters and the Open action are static and outlive a single
 * test, so the UI tests reset the counters in their constructor.
 */
using System;
using System.Collections.Generic;
using SyroLio.Core;
using SyroLio.UI;
using SyroLio.UI.Controls;
using SyroLio.UI.Diagnostics;
using UnityEngine.UI;

namespace Tests.UI
{
    // Holds the controller's start until the test opens it.
    public sealed class GateTriggerAttribute : UIControllerTriggerAttribute
    {
        public static Action Open;
        /// <summary>
        /// OnControllerStart only stores FinishTrigger; invoking Open later is what lets OnStart
        /// run with the scene's arguments.
        /// </summary>
        public override void OnControllerStart(UIController controller) { Open = FinishTrigger; }
    }

    public sealed class CountingDiagnosticAttribute : DiagnosticAttribute
    {
        public static int Starts, Updates, Releases;
        public override void OnStart() { Starts++; }
        public override void OnUpdate() { Updates++; }
        public override void OnRelease() { Releases++; }
    }

    [UISceneName("Probe"), GateTrigger, CountingDiagnostic]
    public sealed class ProbeScene : UISceneController
    {
        public object[] StartArgs;
        protected override void OnStart(params object[] args)
        {
            base.OnStart(args);
            StartArgs = args;
        }
    }

    public sealed class OtherScene : UISceneController { }

    public sealed class ChoicePopUp : UIPopUpController
    {
        public object Answer;
        /// <summary>
        /// Result is whatever Answer holds when the pop-up closes.
        /// </summary>
        public override object Result { get { return Answer; } }
    }

    public sealed class PanelProbe : MGComponent { }

    public sealed class RowProbe : MGComponent
    {
        public int Index;
    }

    public sealed class RowSource : IMGDynamicListController
    {
        public int Count, Created;

        public MGMonoBehaviour GetListRow(MGDynamicList list, int rowIndex)
        {
            // Reuses a row the list hands back when there is one; only otherwise creates a new 40
            // by 40 row, counting creations so tests can check reuse.
            var row = (RowProbe)list.DequeueRow();
            if (row == null)
            {
                row = PrefabFactory.CreateInstance<RowProbe>();
                row.GetComponent<LayoutElement>().preferredHeight = 40;
                row.GetComponent<LayoutElement>().preferredWidth = 40;
                Created++;
            }
            row.Index = rowIndex;
            return row;
        }

        public int GetListRowCount() { return Count; }
    }

    public sealed class ViewModel : Observable { }

    public sealed class ModelView : MGComponentWithModel<ViewModel>
    {
        public readonly List<string> Calls = new List<string>();
        protected override void OnApplyModel(ViewModel model) { Calls.Add("apply"); }
        protected override void OnModelChanged(ViewModel model) { Calls.Add("changed"); }
    }
}
