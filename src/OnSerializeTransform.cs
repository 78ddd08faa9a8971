/*
 * Chooses which transform parts are serialized: position, rotation, scale, position with rotation,
 * or all.
 */
using UnityEngine;


public enum OnSerializeTransform
{
   
   
    OnlyPosition,
   
    OnlyRotation,
   
    OnlyScale,
   
    PositionAndRotation,
   
    All
}
