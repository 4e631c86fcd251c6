using System;
using System.Collections.Generic;

namespace Gardalor.Analysis
{
    public class MotionMap
    {
        public short[,] motionObjectMap;
        /// <summary>
        /// массив битов (моноцвет) для окрашивания элементов движения на сервере
        /// </summary>
        public byte[] ColorMap;

        public List<MotionObject> motionObjects;

        public int MotionObjectsCount
        {
            get { return motionObjects.Count; }
        }

        private readonly int _width;

        public int Width
        {
            get { return _width; }
        }

        private readonly int _height;

        public int Height
        {
            get { return _height; }
        }

        /// <summary>
        /// Движение на view найдено
        /// </summary>
        public bool MotionExists
        {
            get { return motionObjects.Count > 0; }
        }

        /// <summary>
        /// Картинка движения, сформированная объектом детекции.
        /// </summary>
        public MotionMapSource Source { get; set; }

        /// <summary>
        /// Карта движения.
        /// </summary>
        /// <param name="map">Двумерный массив значений.
        /// Значения превышающие MotionObject.MinimalSize помечаются данным значением растра.
        /// Неразмеченные области имеют значение 0.
        /// </param>
        /// <param name="motionObjects"></param>
        public MotionMap(short[,] map, List<MotionObject> motionObjects)
        {
            // Dimension 0 is the height and dimension 1 is the width, so the map is indexed [row,
            // column]; a short[480, 640] gives Height 480 and Width 640.
            motionObjectMap = map;
            _height = map.GetLength(0);
            _width = map.GetLength(1);
            // The list is kept by reference, not copied; ColorMap and Source stay null here.
            this.motionObjects = motionObjects;
        }

        public MotionMap(MotionMap mMap)
        {
            // A null source leaves every field at its default, including a null object list.
            if (mMap == null)
                return;

            this._width = mMap._width;
            this._height = mMap._height;
            this.Source = mMap.Source;
            if (mMap.ColorMap != null)
                this.ColorMap = (byte[])mMap.ColorMap.Clone();

            int motionObjsCount = mMap.MotionObjectsCount;
            this.motionObjects = new List<MotionObject>(motionObjsCount);

            this.motionObjectMap = new short[_height, _width];
            // Copies width * height shorts; a 640x480 map copies 614400 bytes, so the source array
            // must be at least that large.
            Buffer.BlockCopy(mMap.motionObjectMap, 0, this.motionObjectMap, 0, (_width * _height) * sizeof(short));

            List<MotionObject> motionObjs = mMap.motionObjects;
            for (int i = 0; i < motionObjsCount; i++)
            {
                // Each object is copied through its own constructor, so the new map shares no
                // objects with the source.
                motionObjects.Add(new MotionObject(motionObjs[i]));
            }
        }
    }    
}
