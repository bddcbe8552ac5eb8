/*
 * Sends one crash report with a fixed message when the component starts.
 */
using UnityEngine;
using SimpleJSON;

public class ServerTests : MonoBehaviour {
    void Start() {
        ServerAPI.ReportCrash("Testing crashes", null);
    }
}
