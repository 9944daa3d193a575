/// <summary>
/// Two generation kinds; Canon is 0 and the default, Explosion is 1.
/// </summary>
public enum TGenerationType
{
    Canon,
    Explosion,
}
