using UnityEngine;

public class ShowHideEditorPane : MonoBehaviour
{
    public GameObject editorPane;

    // Use this for initialization
    void Start()
    {
        // The pane always starts hidden, whatever its state in the scene.
        editorPane.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
    }
}
