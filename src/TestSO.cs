using UnityEngine;

public class TestSO : MonoBehaviour {

    public PuzzleInfo  so;

    // Use this for initialization
    void Start () {
    }
    
    // Update is called once per frame
    void Update () {
	
	}


    public void OnClick() {
        // Null when SO2 is missing or isn't a PuzzleInfo.
        so = Resources.Load("SO2", typeof(PuzzleInfo)) as PuzzleInfo;
    }
}
