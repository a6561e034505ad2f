// The chapter's speech and decisions: the chat bubble, dialogue and decision systems, the three
// decision windows, the markers that pick among them and the fate panel, handed to the in-game
// GUIManager when the scene holds one.
using UnityEngine;
using UnityEngine.UI;

static class ChapterSpeech
{
    public static void Build()
    {
        var systems = new GameObject("SpeechSystems");
        systems.AddComponent<ChatBubbleSystem>();
        systems.AddComponent<DialogueSystem>();
        systems.AddComponent<DecisionSystem>();

        var canvas = Ui.Object("DecisionCanvas").transform;
        canvas.gameObject.AddComponent<Canvas>();

        var decision = Ui.Object("WindowDecision", canvas, false).AddComponent<GUIWindowDecision>();
        decision.leftOption = Ui.Text("DecisionLeft", decision.transform);
        decision.rightOption = Ui.Text("DecisionRight", decision.transform);

        var decisionGameplay = Ui.Object("WindowDecisionGameplay", canvas, false).AddComponent<GUIWindowDecisionGameplay>();
        decisionGameplay.leftOption = Ui.Text("DecisionGameplayLeft", decisionGameplay.transform);
        decisionGameplay.rightOption = Ui.Text("DecisionGameplayRight", decisionGameplay.transform);
        decisionGameplay.downOption = Ui.Text("DecisionGameplayDown", decisionGameplay.transform);

        var decisionWithEq = Ui.Object("WindowDecisionWithEq", canvas, false).AddComponent<GUIWindowDecisionWithEq>();
        decisionWithEq.leftOption = Ui.Text("DecisionWithEqLeft", decisionWithEq.transform);
        decisionWithEq.rightOption = Ui.Text("DecisionWithEqRight", decisionWithEq.transform);

        // Switched on by the chapter's steps to pick the gameplay or Eq decision window.
        var gameDecision = Ui.Object("GameDecision", canvas, false);
        var decisionWithEqMarker = Ui.Object("DecisionWithEq", canvas, false);

        var fate = Ui.Object("FatePanel", canvas).AddComponent<GUIPanelFate>();
        fate.main = Ui.Add<Image>("FateMain", fate.transform);
        fate.cyan = Ui.Add<Image>("FateCyan", fate.transform);
        fate.magenta = Ui.Add<Image>("FateMagenta", fate.transform);

        var gui = Object.FindObjectOfType<GUIManager>();
        gui.windowDecision = decision;
        gui.windowDecisionGameplay = decisionGameplay;
        gui.windowDecisionWithEq = decisionWithEq;
        gui.fatePanel = fate;
        var gameplay = (GUIWindowGameplay)gui.windowGameplay;
        gameplay.gameDecision = gameDecision;
        gameplay.decisionWithEq = decisionWithEqMarker;
    }
}
