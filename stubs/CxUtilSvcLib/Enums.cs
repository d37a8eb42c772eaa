// Stand-in for CxUtilSvcLib, the utility service's COM type library: its enumerations, with the values the program names.
namespace CxUtilSvcLib
{
    /// <summary>
    /// A registry hive.
    /// </summary>
    public enum RegistryHiveType_tag
    {
        CX_REGISTRY_HIVE_TYPE_LOCAL_MACHINE,
        CX_REGISTRY_HIVE_TYPE_CURRENT_CONFIG,
        CX_REGISTRY_HIVE_TYPE_CURRENT_USER,
        CX_REGISTRY_HIVE_TYPE_DYN_DATA,
        CX_REGISTRY_HIVE_TYPE_PERFORMANCE_DATA,
        CX_REGISTRY_HIVE_TYPE_USERS
    }
}
