/*
 * Builds the alert and input dialogs by hand with the Scenes helpers, fills in their fields, and
 * calls their methods directly without running any frames. The alert test checks that showing and
 * closing switch the box's active flag and that showing sets its label. The input test checks
 * three things: a box opened for a PlayerPrefs key starts filled from that key, cancelling leaves
 * the key alone and sends no callback, and confirming saves the typed text and calls the named
 * method on the callback object once.
 */
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class DialogTests : Play
    {
        // Receives the input box's callback, as the scene's caller would.
        class Caller : MonoBehaviour
        {
            public int m_Calls;
            void OnInput() => m_Calls++;
        }

        [Fact]
        public void AlertShowsItsTextAndCloses()
        {
            GameObject box = Scenes.Make("AlertBox");
            CustomAlert alert = Scenes.Add<CustomAlert>(box);
            alert.m_LabelMessage = Scenes.Label("Message", box.transform);
            // The box is hidden first, so the next assertion shows that ShowMessageBox itself
            // turns it on.
            box.SetActive(false);
            alert.ShowMessageBox("Saved");
            Assert.True(box.activeSelf);
            Assert.Equal("Saved", alert.m_LabelMessage.text);
            alert.CloseMessageBox();
            Assert.False(box.activeSelf);
        }

        [Fact]
        public void InputBoxFillsFromAndSavesToItsKey()
        {
            GameObject box = Scenes.Make("InputBox");
            CustomInput input = Scenes.Add<CustomInput>(box);
            input.m_LabelMessage = Scenes.Label("Message", box.transform);
            input.m_InputValue = Scenes.Add<InputField>(Scenes.Make("Value", box.transform));
            input.m_PanelMessage = Scenes.Make("Panel", box.transform);
            Caller caller = Scenes.Add<Caller>(Scenes.Make("Caller"));
            input.m_CallBack = caller.gameObject;
            input.m_MethodName = "OnInput";
            PlayerPrefs.SetString("Name", "Ann");

            input.ShowInputBox("Your name?", "Name");
            Assert.Equal("Ann", input.GetInputValue());
            Assert.True(input.m_PanelMessage.activeSelf);
            input.m_InputValue.text = "Bob";
            // Cancel with typed text pending: the key must keep "Ann" and the caller's count stay
            // at zero.
            input.CloseMessageBox(false);
            Assert.Equal("Ann", PlayerPrefs.GetString("Name"));
            Assert.Equal(0, caller.m_Calls);
            Assert.False(input.m_PanelMessage.activeSelf);

            // The box is reopened because the cancel above hid its panel; this time the same edit
            // is confirmed.
            input.ShowInputBox("Your name?", "Name");
            input.m_InputValue.text = "Bob";
            input.CloseMessageBox(true);
            Assert.Equal("Bob", PlayerPrefs.GetString("Name"));
            Assert.Equal(1, caller.m_Calls);
        }
    }
}
