/*
 * Shows or hides a panel object and fires inspector-set open or close events, and opening also
 * moves focus to an optional selectable.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class MenuPanel : MonoBehaviour
{
    public string PanelName;

    [SerializeField]
    private GameObject PanelGameObject;

    [SerializeField]
    private Selectable SelectedObject;

    [SerializeField]
    private UnityEvent OnPanelOpen;

    [SerializeField]
    private UnityEvent OnPanelClose;

    public void OpenPanel()
    {
        PanelGameObject.SetActive(true);
        // With no selectable assigned, focus stays wherever it was.
        if(SelectedObject != null)
        {
            SelectedObject.Select();
        }
        OnPanelOpen.Invoke();
    }

    public void ClosePanel()
    {
        PanelGameObject.SetActive(false);
        OnPanelClose.Invoke();
    }
}
