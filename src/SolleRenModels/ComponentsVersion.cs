/*
 * Holds a component name with two version strings, Version and RealVersion.
 */
using System;

namespace VelroVel.WooCommerce.Connector.SolleRenModels;

#nullable disable
public partial class ComponentsVersion
{
    public string ComponentName { get; set; }

    public string Version { get; set; }

    public string RealVersion { get; set; }
}
