/*
 * On enable, selects the first-selected object's Button if one is assigned, which gives keyboard
 * and controller navigation a starting point.
 */
using UnityEngine;
using UnityEngine.UI;

public class Switch_FirstSelected : MonoBehaviour
{

    [SerializeField] GameObject firstSelected_gameObject;
    [SerializeField] GameObject secondary_firstSelected_go;


    private void OnEnable()
    {
        if (firstSelected_gameObject && firstSelected_gameObject.GetComponent<Button>())
            firstSelected_gameObject.GetComponent<Button>().Select();
    }

    /// <summary>
    /// Selects go's Button only when go is active; otherwise, including for an inactive button, it
    /// falls back to a legacy InputField on go, if there is one.
    /// </summary>
    void TrySelectObject(GameObject go)
    {
        Button tryButton = go.GetComponent<Button>();

        if (tryButton != null && go.activeSelf)
        {
            tryButton.Select();
        }
        else
        {
            InputField tryInput = go.GetComponent<InputField>();
            if (tryInput)
                tryInput.Select();
        }
    }
}
