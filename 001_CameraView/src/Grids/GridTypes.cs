namespace CameraView.Grids
{
    /// <summary>
    /// Типы сетки каналов; None - не выбрана (в списках сеток не участвует)
    /// </summary>
    public enum GridTypes
    {
        None = 0,
        GridType1 = 1,
        GridType2 = 2,
        GridType4 = 4,
        GridType6 = 6,
        GridType7 = 7,
        GridType8 = 8,
        GridType9 = 9,
        GridType10 = 10,
        GridType12 = 12,
        GridType13 = 13,
        GridType16 = 16,
        GridType20 = 20,
        GridType24 = 24,
        GridType25 = 25,
        GridType36 = 36,
        GridType3x2 = 32,
        GridType4x2 = 42,
        GridType64 = 64,
        GridType100 = 100
    }
}
