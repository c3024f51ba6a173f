/*
 * Fetches a shared drawing by id. OnDrawing starts a coroutine that requests serverAddress plus
 * /drawings/ plus the id through one static HttpClient, and checks the task once per frame. A
 * successful reply is parsed and given to ShowRecieveDrawing, neither secret nor selected. A
 * failed or cancelled request only logs a warning.
 */
using System.Collections;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using UnityEngine;

public class SharingService : MonoBehaviour
{
    private static readonly HttpClient _client = new HttpClient();
    public static SharingService instance;
    // The sharing server, set by the scene
    public string serverAddress;

    private void Awake()
    {
        instance = this;
    }

    public void OnDrawing(string id)
    {
        StartCoroutine(Receive(id));
    }

    private IEnumerator Receive(string id)
    {
        Task<string> request = _client.GetStringAsync(serverAddress + "/drawings/" + id);
        // Polls the task instead of awaiting it, so the rest runs on Unity's main thread in a
        // later frame.
        while (!request.IsCompleted)
        {
            yield return null;
        }

        if (request.Status == TaskStatus.RanToCompletion)
        {
            GameScreen.instance.ShowRecieveDrawing(JsonConvert.DeserializeObject<DrawingData>(request.Result), false, false);
        }
        else
        {
            Debug.LogWarning("Drawing " + id + " could not be received");
        }
    }
}
