using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The stack of open panels; the last one is on top. Opening a panel activates it and puts it on
/// top (a panel already open moves to the top); closing removes it wherever it stands and
/// deactivates it, and does no harm when the panel is not open.
/// </summary>
public class Transitions : Persistent<Transitions>
{
    public List<GameObject> _PanelContainer = new List<GameObject>();

    public void AddPanelInList(GameObject panel)
    {
        _PanelContainer.Remove(panel);
        _PanelContainer.Add(panel);
    }

    public void RemovePanelFromList(GameObject panel)
    {
        _PanelContainer.Remove(panel);
    }

    public GameObject PreviousPanelFromList()
    {
        return _PanelContainer.Count == 0 ? null : _PanelContainer[_PanelContainer.Count - 1];
    }

    public void VerticalTransitionForward(GameObject panel)
    {
        ActivatePanel(panel);
        AddPanelInList(panel);
    }

    public void VerticalTransitionReverse(GameObject panel)
    {
        RemovePanelFromList(panel);
        DeactivatePanel(panel);
    }

    public void HorizontalTransitionForward(GameObject panel)
    {
        VerticalTransitionForward(panel);
    }

    public void HorizontalTransitionReverse(GameObject panel)
    {
        VerticalTransitionReverse(panel);
    }

    public void ActivatePanel(GameObject panel)
    {
        panel.SetActive(true);
    }

    public void DeactivatePanel(GameObject panel)
    {
        panel.SetActive(false);
    }
}
