// The kind of bundle a BundleOptions object sets up; no value is read by the code.
public enum BundleType
{
}
