/*
 * Addresses of the god-mode tool settings in the shared Environment array: the active tool
 * (0 spawn nations, 1 edit territory, 2 spawn cities, 3 edit terrain), the brush sizes, and
 * whether spawned cities are cores (0 or 1).
 */
using System;

public static class ModSettings
{
    public class Address
    {
        public readonly int address;

        public Address(int address)
        {
            this.address = address;
        }

        /// <summary>
        /// The callback runs each time a value is set at this address.
        /// </summary>
        public void RegisterCallback(Action callback)
        {
            Environment.RegisterCallback(address, callback);
        }
    }

    public static readonly Address SetToolActiveAddress = new Address(0);
    public static readonly Address TerrainToolSizeAddress = new Address(1);
    public static readonly Address TerritoryToolSizeAddress = new Address(2);
    public static readonly Address ToolIsCoreAddress = new Address(3);

    public const int ADDRESS_COUNT = 4;
}
