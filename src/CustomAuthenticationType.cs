/// <summary>
/// Byte-backed authentication kinds numbered 0 to 2, with None set to byte.MaxValue, 255.
/// </summary>
public enum CustomAuthenticationType : byte
{
    
    
    Custom = 0,
    
    
    Steam = 1,

    
    Facebook = 2,

    
    None = byte.MaxValue,
}
