using UnityEngine;

/// <summary>
/// Receives every answer that NetworkDataManager fetches.
/// </summary>
public interface IQueryResponseListener {
    void QueryResponse(WWW www, NetworkQuery networkQuery, bool shouldUpdate);
}
