/*
 * Tests for UIManager scenes and pop-ups, dialogs, the combo box, tab navigation, the dynamic list
 * and its page navigator, model-bound views, TimeCommand and atlas sprite lookup. Each test starts
 * with console logging off, a reset PlayerLoop and zeroed diagnostic counters, and Dispose resets
 * the loop again; the shared "PlayerLoop" collection keeps it from running in parallel with other
 * tests on that loop. Tests tick PlayerLoop before checking loaded scenes, opened pop-ups, built
 * lists and destroyed objects. ButtonLabelled searches active and inactive children and fails
 * unless exactly one button has the label.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SyroLio.Core;
using SyroLio.UI;
using SyroLio.UI.Atlas;
using SyroLio.UI.ComboBox;
using SyroLio.UI.Commands;
using SyroLio.UI.Controls;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests.UI
{
    [Collection("PlayerLoop")]
    public sealed class UITests : IDisposable
    {
        public UITests()
        {
            Debug.WriteToConsole = false;
            PlayerLoop.Reset();
            CountingDiagnosticAttribute.Starts = CountingDiagnosticAttribute.Updates = CountingDiagnosticAttribute.Releases = 0;
        }

        public void Dispose() { PlayerLoop.Reset(); }

        static ExtendedButton ButtonLabelled(Component root, string label)
        {
            return root.GetComponentsInChildren<ExtendedButton>(true).Single(b => b.Label.text == label);
        }

        [Fact]
        public void SceneStartsWithItsArgumentsAfterItsTriggerAndReplacesTheLastScene()
        {
            // old is an ordinary object that should vanish with the scene load; kept is marked
            // DontDestroyOnLoad and should survive it.
            var old = new GameObject("old");
            var kept = new GameObject("kept");
            Object.DontDestroyOnLoad(kept);

            UIManager.Load(typeof(ProbeScene), 1, "x");
            PlayerLoop.Tick(0.1f);
            var scene = (ProbeScene)UIManager.CurrentSceneController;
            Assert.Equal("Probe", scene.name);
            // Destroyed Unity objects compare equal to null, which is how these checks see
            // removal.
            Assert.True(old == null);
            Assert.False(kept == null);

            // The gate still holds the start, so after a tick StartArgs is null while the
            // diagnostic has already started once.
            PlayerLoop.Tick(0.1f);
            Assert.Null(scene.StartArgs);
            Assert.Equal(1, CountingDiagnosticAttribute.Starts);
            // Opening the gate runs OnStart at once with the arguments given to Load.
            GateTriggerAttribute.Open();
            Assert.Equal(new object[] { 1, "x" }, scene.StartArgs);
            PlayerLoop.Tick(0.1f);
            Assert.True(CountingDiagnosticAttribute.Updates > 0);

            // A pop-up opened on the old scene is destroyed with it when another scene loads, and
            // the diagnostic is released once.
            var popUp = scene.OpenPopUp<ChoicePopUp>();
            scene.LoadScene<OtherScene>();
            PlayerLoop.Tick(0.1f);
            Assert.IsType<OtherScene>(UIManager.CurrentSceneController);
            Assert.Equal("OtherScene", UIManager.CurrentSceneController.name);
            Assert.True(scene == null && popUp == null);
            Assert.Empty(UIManager.PopUps);
            Assert.Equal(1, CountingDiagnosticAttribute.Releases);
        }

        [Fact]
        public void PopUpResultReachesClosed()
        {
            var popUp = UIManager.OpenPopUp<ChoicePopUp>("arg");
            var closed = new List<object>();
            // Closed passes the pop-up itself, so Result is read at close time.
            popUp.Closed += p => closed.Add(p.Result);
            PlayerLoop.Tick(0.1f);
            Assert.Equal(new[] { "arg" }, popUp.Args);
            Assert.Equal(new UIPopUpController[] { popUp }, UIManager.PopUps);

            popUp.Answer = true;
            popUp.Close();
            // The second Close adds nothing: Closed fires once.
            popUp.Close();
            PlayerLoop.Tick(0.1f);
            Assert.Equal(new object[] { true }, closed);
            Assert.True(popUp == null);
            Assert.Empty(UIManager.PopUps);
        }

        [Fact]
        public void DialogsTellWhichButtonClosedThem()
        {
            PromptDialogCommand warned = null;
            // The warning dialog shows the message and a single OK button; pressing it calls back
            // with a positive click.
            UIManager.ShowWarningDialog("Headset lost", c => warned = c);
            PlayerLoop.Tick(0.1f);
            var warning = UIManager.PopUps.Single();
            Assert.Contains(warning.GetComponentsInChildren<Text>(), t => t.text == "Headset lost");
            Assert.Equal(new[] { "OK" }, warning.GetComponentsInChildren<ExtendedButton>().Select(b => b.Label.text));
            // Press returns true when the button accepted the press.
            Assert.True(ButtonLabelled(warning, "OK").Press());
            Assert.True(warned.IsPositiveClick);

            // The last two strings label the buttons; Cancel is the negative one.
            var prompt = MonoCommand.Execute<PromptDialogCommand>(new PromptDialogCommand.Parameters("Message", "Delete?", "Ok", "Cancel"));
            var answers = new List<bool>();
            prompt.AsyncToken.AddResponder(new Responder<PromptDialogCommand>(c => answers.Add(c.IsPositiveClick)));
            PlayerLoop.Tick(0.1f);
            // Pressing Cancel finishes the command with a negative click and ends it.
            ButtonLabelled(UIManager.PopUps.Single(), "Cancel").Press();
            Assert.Equal(new[] { false }, answers);
            Assert.False(prompt.IsRunning);
        }

        [Fact]
        public void ComboBoxChoiceRaisesSelectedThenChanged()
        {
            var combo = new GameObject("combo").AddComponent<ComboBoxController>();
            var events = new List<string>();
            combo.ItemSelected += () => events.Add("selected");
            combo.ChangedItem += index => events.Add("changed " + index);
            // Builds one item per label, named after it, with index 1 selected at first.
            combo.CreateList<ComboBoxItem>(new[] { "Red", "Blue", "Green" }, 1);
            var items = combo.GetComponentsInChildren<ComboBoxItem>();
            Assert.Equal(new[] { "Red", "Blue", "Green" }, items.Select(i => i.name));

            items[2].Button.Press();
            // Pressing the selected item again raises ItemSelected but not ChangedItem, since the
            // index does not change.
            items[2].Button.Press();
            Assert.Equal(new[] { "selected", "changed 2", "selected" }, events);
            Assert.Equal(2, combo.SelectedIndex);

            // When not interactable, item presses are refused and return false.
            combo.Interactable = false;
            Assert.False(items[0].Button.Press());
            combo.CreateList<ComboBoxItem>(new[] { "Off", "On" }, 0);
            // Old items go only after a tick; rebuilding resets the selection to 0 without raising
            // any event, so the count stays at three.
            PlayerLoop.Tick(0.1f);
            Assert.Equal(new[] { "Off", "On" }, combo.GetComponentsInChildren<ComboBoxItem>().Select(i => i.name));
            Assert.Equal(3, events.Count);
            Assert.Equal(0, combo.SelectedIndex);
        }

        [Fact]
        public void TabSelectionShowsOneTabAndViewsAreFoundInHiddenTabs()
        {
            var tabs = new GameObject("tabs").AddComponent<TabNavigator>();
            var blank = new GameObject("blank");
            var panel = new GameObject("panel").AddComponent<PanelProbe>();
            var holder = new GameObject("holder");
            var nested = new GameObject("nested").AddComponent<PanelProbe>();
            nested.transform.SetParent(holder.transform, false);
            tabs.Views = new[] { blank, panel.gameObject, holder };

            // Setting the index activates only that view and deactivates the rest.
            tabs.SelecedIndex = 2;
            Assert.Equal(new[] { false, false, true }, tabs.Views.Select(v => v.activeSelf));
            // GetView and GetViews search every view, including inactive ones and their children,
            // in view order.
            Assert.Same(panel, tabs.GetView<PanelProbe>());
            Assert.Equal(new[] { panel, nested }, tabs.GetViews<PanelProbe>());
            tabs.SelecedIndex = 1;
            Assert.Equal(new[] { false, true, false }, tabs.Views.Select(v => v.activeSelf));
        }

        [Fact]
        public void DynamicListTakesItsRowsFromItsControllerAndReusesThem()
        {
            var list = new GameObject("list").AddComponent<MGDynamicList>();
            var source = new RowSource { Count = 3 };
            list.ListController = source;
            // The tick lets the list set itself up before the first InvalidateData.
            PlayerLoop.Tick(0.1f);

            list.InvalidateData();
            var content = list.GetComponent<ScrollRect>().content;
            Assert.Equal(new[] { 0, 1, 2 }, list.RowList.Cast<RowProbe>().Select(r => r.Index));
            Assert.All(list.RowList, r => Assert.Same(content, r.transform.parent));
            // Rows of 40 stack downward from the top: row i sits at -40 times i, and three rows
            // make the content 120 high.
            Assert.Equal(new[] { 0f, -40f, -80f }, list.RowList.Select(r => ((RectTransform)r.transform).anchoredPosition.y));
            Assert.Equal(120f, content.sizeDelta.y);

            // Shrinking to two rows reuses existing rows, so Created stays at three, and only two
            // rows remain under the content.
            source.Count = 2;
            list.InvalidateData();
            Assert.Equal(3, source.Created);
            Assert.Equal(new[] { 0, 1 }, list.RowList.Cast<RowProbe>().Select(r => r.Index));
            Assert.Equal(2, content.GetComponentsInChildren<RowProbe>().Length);
        }

        // Four rows of 40 with 10 between them, in a view 40 long that scrolls down or across: moving to the third page
        // brings its start to the view's start, and the page number says so.
        [Fact]
        public void DynamicListMovesToAPageDownOrAcross()
        {
            foreach (var vertical in new[] { true, false })
            {
                var list = new GameObject("list").AddComponent<MGDynamicList>();
                list.GetComponent<ScrollRect>().vertical = vertical;
                ((RectTransform)list.transform).sizeDelta = vertical ? new Vector2(400, 40) : new Vector2(40, 400);
                list.ListController = new RowSource { Count = 4 };
                PlayerLoop.Tick(0.1f);
                var content = list.GetComponent<ScrollRect>().content;
                // The spacing is set on the content's VerticalLayoutGroup in both directions
                // before InvalidateData lays the rows out.
                content.GetComponent<VerticalLayoutGroup>().spacing = 10;
                list.InvalidateData();

                var navigator = list.GetComponent<DynamicScrollRectPageNavigator>();
                // MoveToPage is non-public, so reflection calls it. With rows of 40 and spacing
                // 10, the third row starts at 2 times 50 = 100, so the content moves up by 100
                // when vertical and left by 100 when across; MoveToPage takes 3 while PageNumber
                // reads back 2.
                typeof(DynamicScrollRectPageNavigator).GetMethod("MoveToPage", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(navigator, new object[] { 3 });
                Assert.Equal(vertical ? new Vector2(0, 100) : new Vector2(-100, 0), content.anchoredPosition);
                Assert.Equal(2, navigator.PageNumber);
            }
        }

        [Fact]
        public void ModelChangesReachTheViewOfTheCurrentModelOnly()
        {
            var view = new GameObject("view").AddComponent<ModelView>();
            var first = new ViewModel();
            var second = new ViewModel();
            // Setting a model applies it and also reports a change, so one assignment gives
            // "apply" and "changed" before SetChanged adds a second "changed".
            view.Model = first;
            first.SetChanged();
            Assert.Equal(new[] { "apply", "changed", "changed" }, view.Calls);

            // Switching adds another apply and changed; first's later SetChanged adds nothing
            // because the view no longer observes it.
            view.Model = second;
            first.SetChanged();
            Assert.Equal(5, view.Calls.Count);
            Object.Destroy(view.gameObject);
            PlayerLoop.Tick(0.1f);
            // After the view is destroyed and a tick passes, the remaining model's changes no
            // longer reach it.
            second.SetChanged();
            Assert.Equal(5, view.Calls.Count);
        }

        [Fact]
        public void TimeCommandFinishesAfterItsSeconds()
        {
            // The duration of 3 seconds is passed as an int.
            var command = MonoCommand.Execute<TimeCommand>(3);
            var finished = false;
            command.AsyncToken.AddResponder(new Responder<StateCommand>(c => finished = true));
            // Two seconds fall short of three; another 1.5 brings the total to 3.5 and finishes
            // the command.
            PlayerLoop.Tick(2f);
            Assert.False(finished);
            PlayerLoop.Tick(1.5f);
            Assert.True(finished);
        }

        [Fact]
        public void SpritesAreFoundByNameInTheAtlasData()
        {
            var image = new GameObject("image").AddComponent<ExtendedImage>();
            // Sprites are named by constants and looked up by name in AtlasData; FindSheet returns
            // the sheet that holds a sprite.
            image.SetSprite(ToogleButtonAtlas.ToogleBtnOn);
            Assert.Equal("ToogleButtonAtlas", AtlasData.FindSheet(ToogleButtonAtlas.IndicatorOff));
            Assert.Equal("ToogleBtnOn", image.Image.sprite.name);

            // Setting a sheet name or an unknown name leaves the current sprite unchanged, and an
            // unknown name has no sheet.
            image.SetSprite("ToogleButtonAtlas");
            image.SetSprite("Missing");
            Assert.Null(AtlasData.FindSheet("Missing"));
            Assert.Equal("ToogleBtnOn", image.Image.sprite.name);
        }
    }
}
