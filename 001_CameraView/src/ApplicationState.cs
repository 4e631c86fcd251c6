/*
 * Stores the viewer's settings in IsolatedStorageSettings.ApplicationSettings and exposes them as
 * static properties. Plain values are read from storage with a default on each get, and are
 * written and saved at once on each set. The static constructor runs before first use and restores
 * three values that are kept in memory instead: the H.264 flag, which is pushed into
 * LibState.EnableH264, the aspect ratio mode and the grid configuration. Callers change
 * Grid1Config in place as a live object, and those changes reach storage only when SaveGridConfig
 * is called.
 */
using System;
using System.Collections.Generic;
using System.IO.IsolatedStorage;
using System.Runtime.Serialization;
using System.Windows.Navigation;
using CameraView.Grids;
using CydaTra;
using CydaTra.BrirarelManagerFiles;

namespace CameraView
{
    /// <summary>
    /// Общее состояние приложения. Настройки и конфигурация сетки хранятся в IsolatedStorageSettings между запусками
    /// </summary>
    public static class ApplicationState
    {
        private const string SoundKey = "IsSoundOn";
        private const string FrameRateKey = "FrameRate";
        private const string DebugInfoKey = "ShowDebugInfo";
        private const string RatioKey = "Ratio";
        private const string GridConfigKey = "Grid1Config";
        private const string EnableH264Key = "EnableH264";

        static ApplicationState()
        {
            // The default of true matches LibState's own default, so a first run with nothing
            // stored keeps H.264 requested.
            LibState.EnableH264 = Read(EnableH264Key, true);
            RatioValue = new RatioSettings { Ratio = Read(RatioKey, RatioValues.Auto) };
            GridConfig config;
            // A stored config whose channel map comes back null is treated like a missing one and
            // replaced with GridType4 and an empty map.
            if (!Settings.TryGetValue(GridConfigKey, out config) || config.GridsChannels == null)
            {
                config = new GridConfig { GridType = GridTypes.GridType4, GridsChannels = new Dictionary<GridTypes, Dictionary<int, Guid>>() };
            }
            // Every type in GridTypesHelper.SortedGridTypes gets at least an empty cell map, so
            // GridsChannels can be indexed by those types without a missing-key check; restored
            // entries are kept.
            foreach (var gridType in GridTypesHelper.SortedGridTypes)
            {
                if (!config.GridsChannels.ContainsKey(gridType))
                {
                    config.GridsChannels.Add(gridType, new Dictionary<int, Guid>());
                }
            }
            Grid1Config = config;
        }

        /// <summary>
        /// These are plain static holders with no storage behind them, and they stay null until
        /// assigned.
        /// </summary>
        public static BrirarelManager Brirarel { get; set; }

        public static NavigationService NavigationService { get; set; }

        public static IsolatedStorageSettings Settings
        {
            get { return IsolatedStorageSettings.ApplicationSettings; }
        }

        public static bool IsSoundOn
        {
            get { return Read(SoundKey, false); }
            set { Write(SoundKey, value); }
        }

        /// <summary>
        /// Запрашиваемая частота кадров; 0 - частота канала
        /// </summary>
        public static int FrameRate
        {
            get { return Read(FrameRateKey, 10); }
            set { Write(FrameRateKey, value); }
        }

        public static bool ShowDebugInfo
        {
            get { return Read(DebugInfoKey, false); }
            set { Write(DebugInfoKey, value); }
        }

        /// <summary>
        /// Запрашивать H.264 (LibState.EnableH264), с сохранением между запусками
        /// </summary>
        public static bool EnableH264
        {
            // The getter reads LibState, so a change made directly on LibState.EnableH264 shows
            // here but is not stored.
            get { return LibState.EnableH264; }
            set
            {
                LibState.EnableH264 = value;
                Write(EnableH264Key, value);
            }
        }

        public static RatioSettings RatioValue { get; private set; }

        public static void SetRatio(RatioValues ratio)
        {
            // A new RatioSettings object is made on each call, so code holding the previous
            // RatioValue instance keeps the old mode.
            RatioValue = new RatioSettings { Ratio = ratio };
            Write(RatioKey, ratio);
        }

        public static GridConfig Grid1Config { get; private set; }

        public static void SaveGridConfig()
        {
            Settings[GridConfigKey] = Grid1Config;
            Settings.Save();
        }

        /// <summary>
        /// When the key is absent the default is returned but not written back.
        /// </summary>
        private static T Read<T>(string key, T defaultValue)
        {
            T value;
            return Settings.TryGetValue(key, out value) ? value : defaultValue;
        }

        /// <summary>
        /// Each call saves the whole settings store, so every property set is persisted on its own.
        /// </summary>
        private static void Write<T>(string key, T value)
        {
            Settings[key] = value;
            Settings.Save();
        }

        public class RatioSettings
        {
            public RatioValues Ratio { get; set; }
        }

        /// <summary>
        /// None - растянуть на весь контейнер, Uniform - исходные пропорции, Auto - растянуть, если пропорции близки
        /// </summary>
        public enum RatioValues
        {
            None,
            Uniform,
            Auto
        }

        /// <summary>
        /// Выбранный тип сетки и каналы по номерам ячеек для каждого типа сетки
        /// </summary>
        [DataContract]
        public class GridConfig
        {
            [DataMember]
            public GridTypes GridType { get; set; }

            [DataMember]
            public Dictionary<GridTypes, Dictionary<int, Guid>> GridsChannels { get; set; }
        }
    }
}
