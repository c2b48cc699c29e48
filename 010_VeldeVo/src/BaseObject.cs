namespace VeldeVo
{
    /// <summary>
    /// Base of the named library objects.
    /// </summary>
    public class BaseObject
    {
        public string Name { get; set; }
    }
}
