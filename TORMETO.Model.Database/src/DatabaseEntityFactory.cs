/*
 * Converts between persisted entities and in-memory models in both directions, using only object
 * initializers and LINQ projections with no database access. A preference is flattened: each item
 * of every modification group becomes one PreferenceModificationEntity that holds the item's type
 * and its value as text. On the way back, that type decides how the text is parsed and which group
 * the item joins. A device configuration becomes a root entity keyed by the device id, and every
 * child entity carries that same id as DeviceConfigurationId. List children also get a running
 * Index taken from their position. Reading back turns missing single children into default
 * entities and missing group lists into empty lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using TORMETO.Model.Database.Entities;
using TORMETO.Model.Shared.Configurations;
using TORMETO.Model.Shared.Interfaces.Configurations;
using TORMETO.Model.Shared.Preferences;
using TORMETO.Model.Shared.Preferences.Modifications;
using TORMETO.Model.Shared.Preferences.Modifications.Items;
using TORMETO.Shared.Enums;
using TORMETO.Model.Shared.Interfaces;

namespace TORMETO.Model.Database
{
    /// <summary>
    /// Static class that centralizes the conversion from database entities to models and back.
    /// </summary>
    public static class DatabaseEntityFactory
    {
        #region --------- IPersistableEntity to IModel and back conversions ---------

        /// <summary>
        /// Creates a preference entity from the given preference model.
        /// </summary>
        /// <param name="model">The preference model.</param>
        /// <returns>A preference entity.</returns>
        public static PreferenceEntity CreatePreferenceEntity(PreferenceModel model)
        {
            // The entity's Id is copied from the model before the loop, so every modification row
            // below points at this preference through PreferenceId.
            var preferenceEntity = new PreferenceEntity
            {
                Id = model.Id,
                Name = model.Name
            };

            // Nested loops flatten the two-level model (groups, then items) into one flat list of
            // rows; the grouping itself is not stored and is rebuilt from each row's type on read.
            foreach (var modificationModel in model.Modifications)
            {
                foreach (var item in modificationModel.Items)
                {
                    var preferenceModificationEntity = new PreferenceModificationEntity
                    {
                        PreferenceId = preferenceEntity.Id,
                        PreferenceModification = item.ModificationType
                    };

                    switch (item)
                    {
                        case TemperatureAbsoluteSetpointModificationItemModel _:
                            // Invariant culture always writes '.' as the decimal separator,
                            // matching the invariant float.Parse in CreatePreferenceModel; for
                            // example, 21.5 is stored as "21.5" and never as "21,5", whatever the
                            // device locale.
                            preferenceModificationEntity.Value = ((TemperatureAbsoluteSetpointModificationItemModel)item).FloatValue.ToString(System.Globalization.CultureInfo.InvariantCulture);
                            break;
                        case TemperatureRelativeSetpointModificationItemModel _:
                            // Relative setpoints are written the same way as absolute ones; only
                            // the ModificationType on the row tells them apart when they are read
                            // back.
                            preferenceModificationEntity.Value = ((TemperatureRelativeSetpointModificationItemModel)item).FloatValue.ToString(System.Globalization.CultureInfo.InvariantCulture);
                            break;
                        default:
                            // Other item kinds are stored with a plain ToString;
                            // CreatePreferenceModel reads the kinds it handles here back with
                            // int.Parse, so their text must stay a plain integer.
                            preferenceModificationEntity.Value = item.Value.ToString();
                            break;
                    }

                    // Rows are added in model order, groups first and then items within each
                    // group.
                    preferenceEntity.PreferenceModifications.Add(preferenceModificationEntity);
                }
            }

            return preferenceEntity;
        }

        /// <summary>
        /// Creates a favorite entity from the given access point model.
        /// </summary>
        /// <param name="model">The access point model.</param>
        /// <returns>A favorite entity.</returns>
        public static FavoriteEntity CreateFavoriteEntity(IAccessPointModel model)
        {
            // A flat copy of the access point's fields; no child entities are built.
            return new FavoriteEntity
            {
                Id = model.Id,
                Name = model.Name,
                ConfigurationRevision = model.ConfigurationRevision,
                Favorite = model.Favorite,
                DeviceSection = model.DeviceSection
            };
        }

        /// <summary>
        /// Creates a device configuration entity from the given device configuration model.
        /// </summary>
        /// <param name="deviceId">The id of the device this configuration should be attached to.</param>
        /// <param name="model">The device configuration model.</param>
        /// <returns>A device configuration entity.</returns>
        public static DeviceConfigurationEntity CreateDeviceConfigurationEntity(Guid deviceId, IDeviceConfigurationModel model)
        {
            // The device id becomes the root's Id and is passed to every child factory, so all
            // rows share one key.
            var entity = new DeviceConfigurationEntity
            {
                Id = deviceId,
                Revision = model.Revision,
                Name = model.Name,
            };

            // The lambda captures index and increments it while ToList enumerates, so sections get
            // 0, 1, 2… in list order; ToList runs at once, so the counter is used up before it is
            // reused below.
            var index = 0;
            // OrderedDeviceSections is enumerated without a null check, so the model must supply a
            // list, even an empty one.
            entity.DeviceSectionOrderedList = model.OrderedDeviceSections
                .Select(ds => CreateCapabilityEntity(deviceId, ds, index++))
                .ToList();

            // A null sub-configuration is skipped and the entity property is left unset;
            // CreateDeviceConfigurationModel later puts a default entity in its place.
            if (model.TemperatureConfiguration != null)
            {
                entity.TemperatureConfiguration = CreateTemperatureEntity(deviceId, model.TemperatureConfiguration);
            }
            if (model.LightConfiguration != null)
            {
                entity.LightConfiguration = CreateLightEntity(deviceId, model.LightConfiguration);
            }

            if (model.LightGroupConfigurations != null)
            {
                // The reset restarts numbering for light groups; without it, after three sections
                // the first light group would get Index 3 instead of 0.
                index = 0;
                entity.LightGroupConfigurationList = model.LightGroupConfigurations
                    .Select(lgcm => CreateLightGroupEntity(deviceId, lgcm, index++))
                    .ToList();
            }

            if (model.FanConfiguration != null)
            {
                entity.FanConfiguration = CreateFanEntity(deviceId, model.FanConfiguration);
            }

            if (model.BlindConfiguration != null)
            {
                entity.BlindConfiguration = CreateBlindEntity(deviceId, model.BlindConfiguration);
            }


            if (model.BlindGroupConfigurations != null)
            {
                // Blind groups get their own numbering from 0, as light groups do.
                index = 0;
                entity.BlindGroupConfigurationList = model.BlindGroupConfigurations
                    .Select(bgcm =>  CreateBlindGroupEntity(deviceId, bgcm, index++))
                    .ToList();
            }

            if (model.CustomActionConfigurations != null)
            {
                // Custom actions also count from 0; each list's Index is independent of the
                // others.
                index = 0;
                entity.CustomActionConfigurationList = model.CustomActionConfigurations
                    .Select(cacm => CreateCustomActionEntity(deviceId, cacm, index++))
                    .ToList();
            }


            // Only the object graph is built; it is up to the caller to persist the root and its
            // children.
            return entity;
        }

        /// <summary>
        /// Builds one ordering row whose Index records where the section sat in
        /// OrderedDeviceSections.
        /// </summary>
        private static DeviceSectionEntity CreateCapabilityEntity(Guid deviceId, DeviceSectionEnum section, int index)
        {
            return new DeviceSectionEntity
            {
                DeviceConfigurationId = deviceId,
                Index = index,
                Section = section
            };
        }

        private static TemperatureConfigurationEntity CreateTemperatureEntity(Guid deviceId, ITemperatureConfigurationModel model)
        {

            // DisplayPrecision on the model is stored as TemperaturePrecision;
            // CreateTemperatureConfigurationModel maps it back the other way.
            return new TemperatureConfigurationEntity
            {
                DeviceConfigurationId = deviceId,
                TemperatureUnit = model.TemperatureUnit,
                MinimumSetpoint = model.MinimumSetpoint,
                MaximumSetpoint = model.MaximumSetpoint,
                SetpointStep = model.SetpointStep,
                TemperaturePrecision = model.DisplayPrecision,
                IsTemperatureRelative = model.IsTemperatureRelative,
                HasAmbientTemperature = model.HasAmbientTemperature,
                HasHumidity = model.HasHumidity,
                HasCO2 = model.HasCO2
            };
        }
        private static LightConfigurationEntity CreateLightEntity(Guid deviceId, ILightConfigurationModel model)
        {

            return new LightConfigurationEntity
            {
                DeviceConfigurationId = deviceId,
                ShouldDisplayGlobalLightControls = model.ShouldDisplayGlobalLightControls,
                ControlScheme = model.ControlScheme
            };
        }

        private static LightGroupConfigurationEntity CreateLightGroupEntity(Guid deviceId, ILightGroupConfigurationModel model, int index)
        {

            // The model's Configuration is stored under Capabilities; the reverse mapping restores
            // it.
            return new LightGroupConfigurationEntity
            {
                DeviceConfigurationId = deviceId,
                Index = index,
                IsEnabled = model.IsEnabled,
                Name = model.Name,
                Capabilities = model.Configuration,
                HasAuto = model.HasAuto,
                MinCCT = model.MinCCT,
                MaxCCT = model.MaxCCT
            };
        }

        private static FanConfigurationEntity CreateFanEntity(Guid deviceId, IFanConfigurationModel model)
        {

            // Fan settings carry only a step count and the auto flag.
            return new FanConfigurationEntity
            {
                DeviceConfigurationId = deviceId,
                StepCount = model.StepCount,
                HasAuto = model.HasAuto,
            };
        }

        private static BlindConfigurationEntity CreateBlindEntity(Guid deviceId, IBlindConfigurationModel model)
        {

            // Plain copy of the single blind configuration, linked by device id.
            return new BlindConfigurationEntity
            {
                DeviceConfigurationId = deviceId,
                BlindConfiguration = model.BlindConfiguration,
                ControlScheme = model.ControlScheme,
            };
        }

        private static BlindGroupConfigurationEntity CreateBlindGroupEntity(Guid deviceId, IBlindGroupConfigurationModel model, int index)
        {

            // Index is the position given by CreateDeviceConfigurationEntity's counter, not a
            // value taken from the model.
            return new BlindGroupConfigurationEntity
            {
                DeviceConfigurationId = deviceId,
                Index = index,
                IsEnabled = model.IsEnabled,
                Name = model.Name,
                BlindConfiguration = model.BlindConfiguration,
                HasAuto = model.HasAuto
            };
        }

        private static CustomActionConfigurationEntity CreateCustomActionEntity(Guid deviceId, ICustomActionConfigurationModel model, int index)
        {

            // Custom actions store only their flags and name alongside the device id and position.
            return new CustomActionConfigurationEntity
            {
                DeviceConfigurationId = deviceId,
                Index = index,
                IsEnabled = model.IsEnabled,
                Name = model.Name
            };
        }


        /// <summary>
        /// Creates a preference model from the given preference entity.
        /// </summary>
        /// <param name="entity">The preference entity.</param>
        /// <returns>A preference model.</returns>
        public static PreferenceModel CreatePreferenceModel(PreferenceEntity entity)
        {
            // Modifications start empty; groups are created on demand by AddModificationItemModel
            // as rows are read.
            var model = new PreferenceModel
            {
                Id = entity.Id,
                Name = entity.Name,
            };

            // Rows are processed in stored order, so items keep their relative order within each
            // rebuilt group.
            foreach (var entityModification in entity.PreferenceModifications)
            {
                // Each case picks both the parser and the group type; a row whose type matches
                // none of the cases is skipped and adds nothing to the model.
                switch (entityModification.PreferenceModification)
                {
                    case PreferenceModificationEnum.LightIntensity:
                        // int.Parse throws FormatException if the stored text is not an integer,
                        // which aborts the whole conversion.
                        AddModificationItemModel<LightsModificationModel>(model, new LightIntensityModificationItemModel
                        {
                            Value = int.Parse(entityModification.Value)
                        });
                        break;
                    case PreferenceModificationEnum.TemperatureSetpoint:
                        // Parsed with invariant culture to match how CreatePreferenceModel's
                        // counterpart wrote it, so "21.5" reads back as 21.5 on any locale.
                        AddModificationItemModel<TemperatureModificationModel>(model, new TemperatureAbsoluteSetpointModificationItemModel
                        {
                            Value = float.Parse(entityModification.Value, CultureInfo.InvariantCulture)
                        });
                        break;
                    case PreferenceModificationEnum.TemperatureSetpointRelative:
                        // Absolute and relative setpoints both go into the same
                        // TemperatureModificationModel group; only the item type differs.
                        AddModificationItemModel<TemperatureModificationModel>(model, new TemperatureRelativeSetpointModificationItemModel
                        {
                            Value = float.Parse(entityModification.Value, CultureInfo.InvariantCulture)
                        });
                        break;
                    case PreferenceModificationEnum.FanSpeed:
                        // Fan speed is read back as an integer into its own fan group.
                        AddModificationItemModel<FanModificationModel>(model, new FanSpeedModificationItemModel
                        {
                            Value = int.Parse(entityModification.Value)
                        });
                        break;
                    case PreferenceModificationEnum.BlindLevel:
                        // Blind level and blind rotation share one BlindsModificationModel, so a
                        // preference with both rebuilds a single group holding two items.
                        AddModificationItemModel<BlindsModificationModel>(model, new BlindLevelModificationItemModel
                        {
                            Value = int.Parse(entityModification.Value)
                        });
                        break;
                    case PreferenceModificationEnum.BlindRotation:
                        AddModificationItemModel<BlindsModificationModel>(model, new BlindRotationModificationItemModel
                        {
                            Value = int.Parse(entityModification.Value)
                        });
                        break;
                }
            }

            return model;
        }

        /// <summary>
        /// Finds the model's first group of type TModificationModel, or creates and appends one, so
        /// items of the same kind always share a group; the new() constraint allows the group to be
        /// created here.
        /// </summary>
        private static void AddModificationItemModel<TModificationModel>(PreferenceModel model, IModificationItemModel modificationItemModel)
            where TModificationModel : IModificationModel, new()
        {
            // OfType filters by runtime type and FirstOrDefault returns null when no such group
            // exists yet.
            var modificationModel = model.Modifications.OfType<TModificationModel>().FirstOrDefault();
            if (modificationModel == null)
            {
                modificationModel = new TModificationModel();
                // The new group is added to the model before the item is added, so the next item
                // of this kind finds and reuses it.
                model.Modifications.Add(modificationModel);
            }

            modificationModel.Items.Add(modificationItemModel);
        }

        /// <summary>
        /// Creates a device configuration model from the given device configuration entity.
        /// </summary>
        /// <param name="entity">The device configuration entity.</param>
        /// <returns>A device configuration model.</returns>
        public static IDeviceConfigurationModel CreateDeviceConfigurationModel(DeviceConfigurationEntity entity)
        {
            // Null single children are replaced by freshly constructed entities and null lists by
            // empty lists, so these model properties are never null; DeviceSectionOrderedList is
            // projected directly and must not be null.
            return new DeviceConfigurationModel
            {
                Revision = entity.Revision,
                Name = entity.Name,

                OrderedDeviceSections = entity.DeviceSectionOrderedList.Select(dse => dse.Section).ToList(),

                TemperatureConfiguration = CreateTemperatureConfigurationModel(entity.TemperatureConfiguration ?? new TemperatureConfigurationEntity()),
                LightConfiguration = CreateLightConfigurationModel(entity.LightConfiguration ?? new LightConfigurationEntity()),
                LightGroupConfigurations = entity.LightGroupConfigurationList != null
                    ? entity.LightGroupConfigurationList.Select(lgce => CreateLightGroupConfigurationModel(lgce)).ToList()
                    : new List<ILightGroupConfigurationModel>(),
                FanConfiguration = CreateFanConfigurationModel(entity.FanConfiguration ?? new FanConfigurationEntity()),
                BlindConfiguration = CreateBlindConfigurationModel(entity.BlindConfiguration ?? new BlindConfigurationEntity()),
                BlindGroupConfigurations = entity.BlindGroupConfigurationList != null
                    ? entity.BlindGroupConfigurationList.Select(bgce => CreateBlindGroupConfigurationModel(bgce)).ToList()
                    : new List<IBlindGroupConfigurationModel>(),
                CustomActionConfigurations = entity.CustomActionConfigurationList != null
                    ? entity.CustomActionConfigurationList.Select(cace => CreateCustomActionConfigurationModel(cace)).ToList()
                    : new List<ICustomActionConfigurationModel>()
            };
        }

        private static ITemperatureConfigurationModel CreateTemperatureConfigurationModel(TemperatureConfigurationEntity entity)
        {
            // Mirrors CreateTemperatureEntity, mapping TemperaturePrecision back to
            // DisplayPrecision.
            return new TemperatureConfigurationModel
            {
                TemperatureUnit = entity.TemperatureUnit,
                MinimumSetpoint = entity.MinimumSetpoint,
                MaximumSetpoint = entity.MaximumSetpoint,
                SetpointStep = entity.SetpointStep,
                DisplayPrecision = entity.TemperaturePrecision,
                IsTemperatureRelative = entity.IsTemperatureRelative,
                HasAmbientTemperature = entity.HasAmbientTemperature,
                HasHumidity = entity.HasHumidity,
                HasCO2 = entity.HasCO2
            };
        }

        private static ILightConfigurationModel CreateLightConfigurationModel(LightConfigurationEntity entity)
        {
            // When the entity was a substituted default, the model holds that default entity's
            // property values.
            return new LightConfigurationModel
            {
                ShouldDisplayGlobalLightControls = entity.ShouldDisplayGlobalLightControls,
                ControlScheme = entity.ControlScheme
            };
        }

        private static ILightGroupConfigurationModel CreateLightGroupConfigurationModel(LightGroupConfigurationEntity entity)
        {
            // Index is restored from the stored row; the list's order is whatever order the entity
            // list already has.
            return new LightGroupConfigurationModel
            {
                Index = entity.Index,
                IsEnabled = entity.IsEnabled,
                Name = entity.Name,
                Configuration = entity.Capabilities,
                HasAuto = entity.HasAuto,
                MinCCT = entity.MinCCT,
                MaxCCT = entity.MaxCCT
            };
        }

        private static IFanConfigurationModel CreateFanConfigurationModel(FanConfigurationEntity entity)
        {
            // Mirrors CreateFanEntity field for field.
            return new FanConfigurationModel
            {
                StepCount = entity.StepCount,
                HasAuto = entity.HasAuto
            };
        }

        private static IBlindConfigurationModel CreateBlindConfigurationModel(BlindConfigurationEntity entity)
        {
            // Mirrors CreateBlindEntity; the device id is not carried into the model.
            return new BlindConfigurationModel
            {
                BlindConfiguration = entity.BlindConfiguration,
                ControlScheme = entity.ControlScheme
            };
        }

        private static IBlindGroupConfigurationModel CreateBlindGroupConfigurationModel(BlindGroupConfigurationEntity entity)
        {
            // Restores the group's stored Index together with its flags and name.
            return new BlindGroupConfigurationModel
            {
                Index = entity.Index,
                IsEnabled = entity.IsEnabled,
                Name = entity.Name,
                BlindConfiguration = entity.BlindConfiguration,
                HasAuto = entity.HasAuto
            };
        }

        private static ICustomActionConfigurationModel CreateCustomActionConfigurationModel(CustomActionConfigurationEntity entity)
        {
            // Mirrors CreateCustomActionEntity, dropping the DeviceConfigurationId link.
            return new CustomActionConfigurationModel
            {
                Index = entity.Index,
                IsEnabled = entity.IsEnabled,
                Name = entity.Name
            };
        }

        #endregion ------ IPersistableEntity to IModel and back conversions ------
    }
}
