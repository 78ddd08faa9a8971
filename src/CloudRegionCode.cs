/// <summary>
/// Enumerates four cloud region codes, eu, us, asia and jp, plus none last.
/// </summary>
public enum CloudRegionCode
{
   
   
   
    eu,
   
    us,
   
    asia,
   
    jp,
   
    none,
}
