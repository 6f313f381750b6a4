using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sends the quiz queries and hands each answer, with its query, to every registered listener.
/// </summary>
public class NetworkDataManager : MonoBehaviour {
    private static NetworkDataManager instance;
    private readonly List<IQueryResponseListener> m_Listeners = new List<IQueryResponseListener>();

    public static NetworkDataManager GetInstance()
    {
        // The scene is searched while no instance is cached, and one is created when the scene has none.
        if (instance == null) {
            instance = GameObject.FindObjectOfType<NetworkDataManager> ();
        }
        if (instance == null) {
            instance = new GameObject("NetworkDataManager").AddComponent<NetworkDataManager>();
        }
        return instance;
    }

    public void AddQueryResponseListener(IQueryResponseListener listener)
    {
        m_Listeners.Add(listener);
    }

    /// <summary>
    /// The indicator is switched on here and switched off by the listener once the answer arrives.
    /// </summary>
    public void FetchData(string url, NetworkQuery networkQuery, bool shouldUpdate)
    {
        MenuElements.GetInstance().indicator.SetActive(true);
        StartCoroutine(WaitForResponse(new WWW(url), networkQuery, shouldUpdate));
    }

    IEnumerator WaitForResponse(WWW www, NetworkQuery networkQuery, bool shouldUpdate)
    {
        yield return www;
        foreach (IQueryResponseListener listener in m_Listeners)
        {
            listener.QueryResponse(www, networkQuery, shouldUpdate);
        }
    }
}
