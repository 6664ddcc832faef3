using System.Collections.Generic;

namespace DSMInterface
{
    /// <summary>
    /// One weighing configuration of a model (a Configuration_Weighing row) with its test settings.
    /// </summary>
    public class ConfigurationWeighing
    {
        public string Configuration { get; set; }
        public decimal Capacity1 { get; set; }
        public decimal? Capacity2 { get; set; }
        public decimal? Capacity3 { get; set; }
        public decimal? Capacity4 { get; set; }
        public decimal d1 { get; set; }
        public decimal? d2 { get; set; }
        public decimal? d3 { get; set; }
        public decimal? d4 { get; set; }
        public decimal? e1 { get; set; }
        public decimal? e2 { get; set; }
        public decimal? e3 { get; set; }
        public decimal? e4 { get; set; }
        public string RangeType { get; set; }
        public string Class { get; set; }
        public string UnitOfMeasure { get; set; }
        public bool CustomConfiguration { get; set; }
        public bool DataHasChanged { get; set; }
        public bool DataIsNew { get; set; }
        public Eccentricity Eccentricity { get; set; }
        public Repeatability Repeatability { get; set; }
        public Sensitivity Sensitivity { get; set; }
        public TemperatureTolerance TemperatureTolerance { get; set; }
        public Linearity Linearity { get; set; }
        public List<Temperature> TemperatureList { get; set; }
    }

    /// <summary>
    /// The device's own values over its model configuration (a DeviceConfiguration_Weighing row).
    /// </summary>
    public class DeviceConfigurationWeighing
    {
        public decimal? e1 { get; set; }
        public decimal? e2 { get; set; }
        public decimal? e3 { get; set; }
        public decimal? e4 { get; set; }
        public string Class { get; set; }
        public string CellID { get; set; }
    }

    /// <summary>
    /// Names the model configuration a device uses.
    /// </summary>
    public class ModelConfigurationWeighingKeyFields
    {
        public string Configuration { get; set; }
        public string ModelName { get; set; }
        public string Manufacturer { get; set; }
    }

    public class Temperature
    {
        public int Order { get; set; }
        public int TimeInterval { get; set; }
        public int TargetTemp { get; set; }
    }

    public class Linearity
    {
        public decimal ReferenceWeight { get; set; }
        public decimal Tolerance { get; set; }
        public decimal MaxCap { get; set; }
        public decimal Increment { get; set; }
        public bool Absolute { get; set; }
    }

    public class Repeatability
    {
        public decimal ReferenceWeight { get; set; }
        public decimal Tolerance { get; set; }
        public int Points { get; set; }
    }

    public class TemperatureTolerance
    {
        public int ToleranceAbove { get; set; }
        public int ToleranceBelow { get; set; }
        public string UnitOfMeasure { get; set; }
    }

    public class Eccentricity
    {
        public decimal ReferenceWeight { get; set; }
        public decimal Tolerance { get; set; }
        public string PlatterShape { get; set; }
    }

    public class Sensitivity
    {
        public decimal ReferenceWeight { get; set; }
        public decimal Tolerance { get; set; }
        public string WeightClass { get; set; }
    }
}
