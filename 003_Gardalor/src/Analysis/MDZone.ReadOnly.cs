using Gardalor.RealTimeFrameProviding;

namespace Gardalor.Analysis
{
	/// <summary>
	/// MDZone defines motion detection zone - map, dimension parameters, noise level.
	/// Everyone can use property Map reading data and to get info about map's dimension
	/// using MapWidth, MapHeight properties. Map is two dimension byte array. 
	/// Data contain zero or not zero value for each pixel in frame.
	/// It used in following manner. Pixels, for which "true" in map, are included in 
	/// motion detection; pixels ("false" in map) are ignored.
	/// </summary>
	public class MDZone
	{
		protected byte[,] map;	//Референс на map
		protected int mapWidth;
		protected int mapHeight;

		protected float minObjHeight;
		protected float minObjWidth;
		protected float noiseLevel;	

		public byte[,] pixelMap; //Заполненная по зональной карте pixel-графическая карта.
		
		private int pixelMapWidth;
		private int pixelMapHeight;

		public byte[,] Map
		{
			get
			{
				return map;
			}
			set
			{
				map=value;
				// The array is indexed [y, x]: dimension 1 gives the width and dimension 0 gives
				// the height. Setting null throws here, before the sizes are stored.
				mapWidth=map.GetLength(1);
				mapHeight=map.GetLength(0);
			}
		}

		public int MapWidth
		{
			get{return mapWidth;}
		}

		public int MapHeight
		{
			get{return mapHeight;}
		}
	
	
		public float MinObjWidth
		{
			get
			{
				return minObjWidth;
			}
			set
			{
				minObjWidth = value;

				// Values are clamped to the range 0..1. For example, 1.5 is stored as 1 and -0.2
				// is stored as 0. The same rule applies to MinObjHeight and NoiseLevel.
				if(minObjWidth>1)
					minObjWidth=1;
				if(minObjWidth<0)
					minObjWidth=0;
			}
		}

		public float MinObjHeight
		{
			get
			{
				return minObjHeight;
			}
			set
			{
				minObjHeight=value;

				if(minObjHeight>1)
					minObjHeight=1;	
				if(minObjHeight<0)
					minObjHeight=0;	
			}
		}

		public float NoiseLevel
		{
			get
			{
				return noiseLevel;
			}
			set
			{
				noiseLevel=value;

				if(noiseLevel>1)
					noiseLevel=1;
				if(noiseLevel<0)
					noiseLevel=0;				
			}
		}

        public MDZone()
        {
            SetMapToFullFrame();
            SetStandartParameters();
        }

		public MDZone(float noiseLevel, float minObjWidth, float minObjHeight)
		{
            SetMapToFullFrame();
            NoiseLevel=noiseLevel;
            MinObjWidth=minObjWidth;
            MinObjHeight=minObjHeight;
		}
		
		public MDZone(byte[,] map, float noiseLevel, float minObjWidth, float minObjHeight)
		{
            // The given map is kept as it is and is not filled, so its zero cells stay excluded.
            Map = map; 
            NoiseLevel=noiseLevel;
            MinObjWidth=minObjWidth;
            MinObjHeight=minObjHeight;
        }

        public void ClearMap()
        {
            for (int y = 0; y < mapHeight; y++)
            {
                for (int x = 0; x < mapWidth; x++)
                {
                    map[y, x] = 0;
                }
            }            
        }

        public unsafe void FillMap()
        {
            // Taking the address of [0, 0] requires at least one cell. The loop walks all
            // height*width bytes in a straight line, which works because a rectangular array is
            // stored contiguously row by row.
            fixed (byte* mapPtr = &(map[0, 0]))
            {
                byte* currPtr = mapPtr;
                int size = mapHeight * mapWidth;

                while (size > 0)
                {
                    (*currPtr) = 1;			//carefuly use of byte*
                    currPtr++;
                    size--;
                }
            }
        }

        private void SetStandartParameters()
        {
            // These fields are written directly, not through the clamping setters. The values are
            // already inside 0..1.
            minObjWidth = 0;
            minObjHeight = 0;
            noiseLevel = 0.3f;
        }

        private void SetMapToFullFrame()
        {
            // The default map is a single 1x1 cell, and FillMap sets that cell to 1.
            Map = new byte[1, 1];
            FillMap();
        }
    }
}
