/*
 * Defines the shared base for motion detectors: a subclass implements Detect, which reads a BGR24
 * frame buffer and returns a MotionMap. Detection zones are kept in one list that subclasses can
 * read, and each add method appends to it and then calls the OnZonesChanged hook, so a subclass
 * can rebuild its zone state there. The flags below are plain stored settings; nothing in this
 * class reads them, so their effect depends on the subclass.
 */
using System;
using System.Collections.Generic;

namespace Gardalor.Analysis
{
    public abstract class MotionDetector
    {
        /// <summary>
        /// Zones only ever grow through the add methods here; none removes or clears them.
        /// </summary>
        protected List<MDZone> zones = new List<MDZone>();

		/// <summary>
		/// Nothing here assigns this field, so it stays false unless a subclass sets it.
		/// </summary>
		protected bool isMcMotionDetector;

        protected bool isFullDecode = false;
		/// <summary>
		/// A new detector starts with full decode off but marked as needed.
		/// </summary>
		protected bool isNeedFullDecode = true;

        protected double fullAnalyzeFPS;

		protected bool isPresentMV = true;

        protected bool isShadowDetecting = false;

        public bool IsDrawMovingRects = false;

        public bool IsDebugWriting = false;

        /// <summary>
        /// Задает систему координат для получения информации о движении (по-умолчанию 8x8 пикселей)..
        /// </summary>
        /// <param name="width">Ширина.</param>
        /// <param name="height">Высота.</param>
        /// <returns>MotionMap по этой системе координат.</returns>
        public abstract MotionMap Detect(int width, int height, int offset, int stride,
                                         byte[] bgr24bytes, DateTime timestamp);

        /// <summary>
        /// Добавляет во внутренний список зону "Вся картинка".
        /// </summary>
        public void AddFullFrameZone()
        {
            MDZone zone = new MDZone();
            zones.Add(zone);
            OnZonesChanged();
        }

        public void AddFullFrameZone(float minObjWidth, float minObjHeight)
        {
            MDZone zone = new MDZone(0, minObjWidth, minObjHeight);
            zones.Add(zone);
            OnZonesChanged();
        }

        /// <summary>
        /// There is no null or duplicate check, so adding the same zone twice stores it twice and
        /// counts it twice in ZonesCount.
        /// </summary>
        public void AddZone(MDZone zone)
        {
            zones.Add(zone);
            OnZonesChanged();
        }

        /// <summary>
        /// Counts zones from every add method, including the full-frame ones.
        /// </summary>
        public int ZonesCount
        {
            get { return zones.Count; }
        }

        /// <summary>
        /// Вызывается при изменении зон детектирования.
        /// </summary>
        protected virtual void OnZonesChanged()
        {
        }

        public bool IsMcMotionDetector
        {
            get { return isMcMotionDetector; }
        }

        #region Свойства.
        /// <summary>
        /// The properties in this region only store values for subclasses to read.
        /// </summary>
        public bool IsFullDecode
        {
            get { return isFullDecode; }
            set { isFullDecode = value; }
        }

        public bool IsNeedFullDecode
        {
            get { return isNeedFullDecode; }
            set { isNeedFullDecode = value; }
        }

        public double FullAnalyzeFPS
        {
            get { return fullAnalyzeFPS; }
            set { fullAnalyzeFPS = value; }
        }

        public bool IsPresentMV
        {
            get { return isPresentMV; }
            set { isPresentMV = value; }
        }

        public bool IsShadowDetecting
        {
            get { return isShadowDetecting; }
            set { isShadowDetecting = value; }
        }
        #endregion
    }
}
