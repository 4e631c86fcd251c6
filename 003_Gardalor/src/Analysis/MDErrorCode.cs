/*
 * Result codes returned by the motion detector; zero means success.
 */
namespace Gardalor.Analysis
{
    /// <summary>Коды ошибок</summary>
    public enum MDErrorCode 
    { 
        SUCCESS = 0, 
        RES_INDEX_OUT_OF_RANGE = 1, 
        RES_DETECTOR_NOT_READY = 2, 
        RES_INTERNAL_ERROR = 4, 
    };
}
