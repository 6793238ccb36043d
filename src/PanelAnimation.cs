using UnityEngine;

/// <summary>
/// Shows and hides the menu's panels. A panel is assigned first and animated later, so doEnable
/// shows the panel assigned last and doDisable hides the one assigned last.
/// </summary>
public class PanelAnimation : MonoBehaviour {
    public static PanelAnimation instace;
    public GameObject enablePanel, disablePanel;

    void Awake () {
        instace = this;
    }

    public void assaignEnablePanel(GameObject panel) {
        enablePanel = panel;
    }

    public void assaignDisablePanel(GameObject panel) {
        disablePanel = panel;
    }

    // The panel pops in from half its size.
    public void doEnable() {
        enablePanel.SetActive(true);
        enablePanel.transform.localScale = Vector3.one * 0.5f;
        iTween.ScaleTo(enablePanel, iTween.Hash("scale", Vector3.one, "time", 0.3f, "easetype", "easeinoutback", "islocal", true));
    }

    public void doDisable() {
        iTween.Stop(disablePanel);
        disablePanel.SetActive(false);
    }

    public void doDisableEnable() {
        doDisable();
        doEnable();
    }
}
