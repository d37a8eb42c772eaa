/*
 * Lists the plugin types as unsigned values: master on/off is 0 and SB tab is 1.
 */
namespace SmartAudio.Creative.Client
{
    public enum PluginType : uint
    {
        CREATIVE_PLUGIN_TYPE_MASTER_ONOFF   = 0x00000000,
        CREATIVE_PLUGIN_TYPE_SB_TAB         = 0x00000001
    }
}
