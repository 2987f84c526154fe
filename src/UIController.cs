/*
 * Opens an XOServRoom and logs its callbacks: the room ID, chat messages, joins and unplanned
 * disconnects. CreateRoom passes 8 and four handlers to the constructor. The current room is
 * destroyed when a new one is created or when this component is destroyed.
 */
using UnityEngine;

public class UIController : MonoBehaviour
{
    private XOServRoom room;

    public void CreateRoom()
    {
        // a room made before is closed first
        room?.Destroy();
        room = new XOServRoom(8, SetRoomID, OnNewMessage, OnNewJoinRelay, OnUnplannedDisconnect);
    }

    private void SetRoomID(int roomID)
    {
        Debug.Log(roomID);
    }

    private void OnNewMessage(string name, string message)
    {
        Debug.Log(name + " says: " + message);
    }

    private void OnNewJoinRelay(string name)
    {
        Debug.Log(name + " joins!");
        Debug.Log(transform);
    }

    private void OnUnplannedDisconnect()
    {
        Debug.Log("Unplanned Disconnect");
    }

    private void OnDestroy()
    {
        if (room != null)
        {
            room.Destroy();
        }
    }
}
