/*
 * Declares a single callback that receives a PhotonStream and its PhotonMessageInfo for view
 * serialization.
 */
using UnityEngine;


public interface IPunObservable
{
    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info);
}
