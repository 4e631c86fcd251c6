using System;
using System.Windows;

namespace Gardalor.Analysis
{
    /// <summary>
    /// Контейнер данных двигающегося объеекта
    /// </summary>
    public class MotionObject
    {
        /// <summary>
        /// The bounds are inclusive block indices. The constructor and AddMotionPixels keep them
        /// equal to the extremes of the cell arrays. ExtendMotionObject can widen them past every
        /// cell.
        /// </summary>
        private short mapWidth, mapHeight;
        private short minX, maxX;
        private short minY, maxY;
        /// <summary>
        /// номера ячеек в карте, составляющих объект
        /// </summary>
        public short[] motionX;
        /// <summary>
        /// номера ячеек в карте, составляющих объект
        /// </summary>
        public short[] motionY;

        /// <summary>
        /// Свойство Id объекте
        /// </summary>
        public readonly Guid id = Guid.NewGuid();

        /// <summary>
        /// Информация объекта
        /// </summary>
        public string Info = String.Empty;

        /// <summary>
        /// Ширина карты
        /// </summary>
        public short MapWidth { get { return mapWidth; } }

        /// <summary>
        /// Высота карты
        /// </summary>
        public short MapHeight { get { return mapHeight; } }

        /// <summary>
        /// Минимальная координата Х в блоках
        /// </summary>
        public short MinX { get { return minX; } }

        /// <summary>
        /// Максимальная координата Х в блоках
        /// </summary>
        public short MaxX { get { return maxX; } }

        /// <summary>
        /// Минимальная координата Y в блоках
        /// </summary>
        public short MinY { get { return minY; } }

        /// <summary>
        /// Максимальная координата Y в блоках
        /// </summary>
        public short MaxY { get { return maxY; } }
       
        /// <summary>
        /// Ширина прямоугольника вокруг объекта в блоках
        /// </summary>
        public short ObjectWidth { get{return (short)(maxX - minX + 1);} }

        /// <summary>
        /// Высота прямоугольника вокруг объекта в блоках
        /// </summary>
        public short ObjectHeight{ get{return (short)(maxY - minY + 1);} }

        /// <summary>
        /// Количество блоков, составляющих объект
        /// </summary>
        public int ObjectPixelsCount{ get { return motionX.Length; } }

        /// <summary>
        /// Описание объекта
        /// </summary>
        public IMotionObjectDescription ObjectDescription{ get; set; }

        /// <summary>
        /// Область выраженности
        /// </summary>
        public Rect Response { get { if (ObjectDescription == null) return Rect.Empty; return ObjectDescription.Response; } }
        
        /// <summary>
        /// Конструктор создания объекта
        /// </summary>
        /// <param name="motionPixelsX">Массив Х координат блоков составляющих объект</param>
        /// <param name="motionPixelsY">Массив Y координат блоков составляющих объект</param>
        /// <param name="mapWidth">Ширина карты в которой расположен новый объект</param>
        /// <param name="mapHeight">Высота карты в которой расположен новый объект</param>
        public MotionObject(short[] motionPixelsX, short[] motionPixelsY, short mapWidth, short mapHeight)
        {
            // Both checks throw a plain Exception. A null array fails before this, with
            // NullReferenceException when Length is read.
            if (motionPixelsX.Length != motionPixelsY.Length) throw new Exception("X and Y Blocks Arrays have a different Lengths when creating MotionObject object");
            if (motionPixelsX.Length<1) throw new Exception("Blocks Arrays have a zero Lengths when creating MotionObject object");

            this.mapWidth = mapWidth;
            this.mapHeight = mapHeight;
            // The arrays are kept by reference. Later changes the caller makes to them also change
            // this object, until AddMotionPixels replaces them.
            motionX = motionPixelsX;
            motionY = motionPixelsY;
            // Seeding the bounds from the first cell is valid only because an empty array was
            // rejected above.
            minX = maxX = motionPixelsX[0];
            minY = maxY = motionPixelsY[0];
            int posCount = motionPixelsX.Length ;
            for (int i = 1; i < posCount; i++)
            {
                if (motionPixelsX[i] > maxX)
                    maxX = motionPixelsX[i];
                if (motionPixelsX[i] < minX)
                    minX = motionPixelsX[i];
                if (motionPixelsY[i] > maxY)
                    maxY = motionPixelsY[i];
                if (motionPixelsY[i] < minY)
                    minY = motionPixelsY[i];
            }
        }

        /// <summary>
        /// Конструктор копирования объекта
        /// </summary>
        /// <param name="mo">Объект копирования</param>
        public MotionObject(MotionObject mo)
        {
            // The copy gets its own id from the field initializer, not the id of the source.
            mapWidth = mo.mapWidth;
            mapHeight = mo.mapHeight;
            minX = mo.minX;
            maxX = mo.maxX;
            minY = mo.minY;
            maxY = mo.maxY;
            // The arrays are cloned, so edits to the cells of one object never reach the other.
            motionX = (short[])mo.motionX.Clone();
            motionY = (short[])mo.motionY.Clone();
            Info = mo.Info;

            // The description is cloned, not shared. A null description stays null.
            if (mo.ObjectDescription != null) ObjectDescription = mo.ObjectDescription.Clone();
        }

        /// <summary>
        /// Добавление блоков к объекту
        /// </summary>
        /// <param name="addMotionPixelsX">Массив X координат блоков для добавления</param>
        /// <param name="addMotionPixelsY">Массив Y координат блоков для добавления</param>
        public void AddMotionPixels(short[] addMotionPixelsX, short[] addMotionPixelsY)
        {
            // The Y array is expected to be as long as the X array. The new length is taken from X
            // alone.
            int baseLength = motionX.Length;
            int newLength = baseLength + addMotionPixelsX.Length;

            Array.Resize<short>(ref motionX,newLength);
            Array.Resize<short>(ref motionY, newLength);

            // BlockCopy counts bytes and a short is two bytes. With 5 existing cells, the copy
            // starts at byte 10.
            Buffer.BlockCopy(addMotionPixelsX,0,motionX,baseLength * 2,addMotionPixelsX.Length*2);
            Buffer.BlockCopy(addMotionPixelsY, 0, motionY, baseLength * 2, addMotionPixelsY.Length * 2);

            // Only the appended cells are scanned, because the old bounds already cover the
            // earlier ones.
            for (int i = baseLength; i < newLength; i++)
            {
                if (motionX[i] < minX) minX = motionX[i];
                if (motionX[i] > maxX) maxX = motionX[i];
                if (motionY[i] < minY) minY = motionY[i];
                if (motionY[i] > maxY) maxY = motionY[i];
            }
        }

        /// <summary>
        /// Проверка наличия блока в объекте
        /// </summary>
        /// <param name="x">Координата Х</param>
        /// <param name="y">Координата Y</param>
        /// <returns>Возвращает признак наличия блока</returns>
        public bool HasMotionPixel(short x, short y)
        {
            // This is a linear scan over all cells, so the cost grows with the size of the object.
            for (int i = 0; i < ObjectPixelsCount; i++)
            {
                if (motionX[i] == x && motionY[i] == y) return true ;
            }
            return false;
        }

        /// <summary>
        /// Получить в блоках прямоугольник охватывающий объект по границам
        /// </summary>
        /// <returns></returns>
        public Rect GetRect()
        {
            // One is added because the bounds are inclusive: minX 3 and maxX 7 give a width of 5
            // blocks.
            return new Rect(MinX, MinY, MaxX-MinX+1, MaxY-MinY+1);
        }

        /// <summary>
        /// Возвращает относительный прямоугольник выраженности объекта. В случае если его не существует,
        /// возвращаются относительные границы объекта
        /// </summary>
        /// <returns>Относительный прямоугольник выраженности объекта</returns>
        public Rect GetRelativeResponse()
        {
            // Response is divided by the map size, like the block bounds below, so both branches
            // return fractions of the map.
            Rect resRect = Response;
            if (!resRect.IsEmpty)
            {
                return new Rect(resRect.Left / mapWidth, resRect.Top / mapHeight, resRect.Width / mapWidth, resRect.Height / mapHeight);
            }
            else
            {
                // For MinX 4 and MaxX 6 on a map 16 blocks wide, this gives X 0.25 and a width of
                // 0.1875.
                return new Rect(MinX / (double)mapWidth, MinY / (double)mapHeight, (MaxX - MinX + 1) / (double)mapWidth, (MaxY - MinY + 1) / (double)mapHeight);
            }
        }

        /// <summary>
        /// Расширение объекта
        /// </summary>
        /// <param name="ratio">Растояние расширения</param>
        public void ExtendMotionObject(double ratio)
        {
            // Only the bounds move. The cell arrays stay unchanged.
            int width = (maxX - minX + 1);
            int height = (maxY - minY + 1);
            // The margin is truncated to whole blocks and then clamped to the map. A width of 10
            // with ratio 0.5 adds 5 blocks on each side, but never goes below 0 or past mapWidth -
            // 1.
            minX = (short)Math.Max(0, minX - (int)(width * ratio));
            minY = (short)Math.Max(0, minY - (int)(height * ratio));
            maxX = (short)Math.Min(mapWidth - 1, maxX + (int)(width * ratio));
            maxY = (short)Math.Min(mapHeight - 1, maxY + (int)(height * ratio));
        }
    }
}
