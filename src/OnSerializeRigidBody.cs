/// <summary>
/// Chooses which rigidbody data is serialized: velocity only, angular velocity only, or all.
/// </summary>
public enum OnSerializeRigidBody
{
   
   
    OnlyVelocity,
   
   
    OnlyAngularVelocity,
   
   
    All
}
