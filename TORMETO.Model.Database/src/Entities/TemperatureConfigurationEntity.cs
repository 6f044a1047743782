/*
 * Maps temperature settings for a configuration: the unit, the setpoint range and step, the
 * display precision, and flags for relative temperatures and for ambient, humidity and CO2
 * readings. The key is a Guid generated on insert.
 */
namespace TORMETO.Model.Database.Entities
{
    using System;
    using SQLite;
    using TORMETO.Shared.Enums;

    public class TemperatureConfigurationEntity : IPersistableEntity
    {
        #region public properties

        [PrimaryKey, Indexed(Name = "idx_temperature_configuration_entity_id", Unique = true)]
        public Guid Id { get; set; }

        public Guid DeviceConfigurationId { get; set; }

        public TemperatureUnitEnum TemperatureUnit { get; set; }

        /// <summary>
        /// Minimum, maximum and step are independent doubles, and nothing here relates them. A zero
        /// step or a minimum above the maximum is stored as given.
        /// </summary>
        public double MinimumSetpoint { get; set; }

        public double MaximumSetpoint { get; set; }

        public double SetpointStep { get; set; }

        public double TemperaturePrecision { get; set; }

        /// <summary>
        /// These flags are plain boolean columns with no dependency between them in this class.
        /// </summary>
        public bool IsTemperatureRelative { get; set; }

        public bool HasAmbientTemperature { get; set; }

        public bool HasHumidity { get; set; }

        public bool HasCO2 { get; set; }

        #endregion

        #region IPersistableEntity implementation

        /// <summary>
        /// When insert is true, the existing Id is overwritten with a new Guid.
        /// </summary>
        public void OnUpsert(bool insert)
        {
            if (insert)
            {
                Id = Guid.NewGuid();
            }
        }

        #endregion
    }
}
