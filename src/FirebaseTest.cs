/*
 * Logs a start message and initializes FirebaseUtil on Start, lets UI calls upload a fixed test
 * message to one storage file or download it, and quits when Escape is held.
 */
#region IMPORT_NAMESPACE
using UnityEngine;
using UnityEngine.UI;
#endregion

public class FirebaseTest : MonoBehaviour {
    const string storageFileName = "savefile.txt";

    void Start () {
        uiReact.applog("STARTED");
        FirebaseUtil.init();
    }

    public void storage_Upload() {
        FirebaseUtil.inst.storage_Upload(storageFileName, "THIS IS TEST MESSAGE");
    }

    public void storage_Download() {
        FirebaseUtil.inst.storage_Download(storageFileName);
    }

    // Update is called once per frame
    void Update () {
        if (Input.GetKey(KeyCode.Escape)) {
            Application.Quit();
        }
    }
}
