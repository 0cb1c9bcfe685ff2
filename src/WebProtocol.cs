/*
 * Sends one JSON POST with game_id, data and iv through the legacy WWW API when the component
 * starts, then parses and logs the reply. Post serializes a ListRequest with JsonUtility, sets a
 * JSON Content-Type and starts WaitForRequest, which logs the error or the text. Start polls the
 * same WWW object on its own before building a JSONObject.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Text;
using System.Collections.Generic;

public class WebProtocol : MonoBehaviour
{
    private IEnumerator Start()
    {
	    // Post returns before the request finishes, so the text is read once it is done.
	    WWW www = Post();
	    while (!www.isDone) yield return null;
	    JSONObject j = new JSONObject(www.text);
        Debug.Log(j);
	}

    public WWW Post()
    {
        WWWForm form = new WWWForm();
        ListRequest req = new ListRequest();
        req.game_id = 1;
        req.data = "<ENCRYPTED_JOIN_PAYLOAD>";
        req.iv = "<IV>";

        string json = JsonUtility.ToJson(req);

        byte[] bt = UTF8Encoding.ASCII.GetBytes(json);

        // Content-Type is overwritten or added so the server reads the body as JSON rather than as
        // form data.
        Dictionary<string, string> headers = form.headers;

        if( headers.ContainsKey("Content-Type") )
        {
            headers["Content-Type"] = "application/json" ;
        }
        else
        {
            headers.Add("Content-Type", "application/json" );
        }
        WWW www = new WWW("https://api.game-backend.example/user/v1/join", bt, headers);
        StartCoroutine(WaitForRequest(www));
        return www;
    }

    private IEnumerator WaitForRequest(WWW data)
    {
        while (!data.isDone) yield return null;
        // A non-null error marks the request as failed; otherwise the response text is logged.
        if (data.error != null)
        {
            Debug.Log("There was an error sending request: " + data.error);
        }
        else
        {
            Debug.Log("WWW Request: " + data.text); 
        }
        yield return 0;
    }

    [Serializable]
    public class ListRequest
    {
        public int game_id;
        public string data;
        public string iv;
    }
}
