/*
 * Declares model and resource enums in the Stars namespace: part types, the load stages of a whole
 * model and of one part along with their error states, attachment follow modes, and resource
 * status. None of them carry explicit values, so each counts from 0 in declaration order and
 * reordering members renumbers them.
 */
namespace Stars
{
    public enum STMODEL_TYPE
    {
        INVALID,
        SKELETON,
        SKIN,
        ANIMATION,
        ATTACH,
        DYNCOV,
        ENTITY
    }

    public enum MODEL_LOAD_STATE
    {
        /// <summary>
        /// Each loading stage is followed by its own error value, and LOADING_SUCCED comes last at
        /// 7.
        /// </summary>
        INIT,
        LOADING_MODEL_DATA,
        LOADING_MODEL_DATA_ERROR,
        LOADING_SKELETON,
        LOADING_SKELETON_ERROR,
        LOADING_SKIN_ATTACH_ANIM,
        LOADING_SKIN_ATTACH_ANIM_ERROR,
        LOADING_SUCCED
    }

    public enum MODEL_PART_LOAD_STATE
    {
        INIT,
        LOADING_COMPONENT,
        LOADING_SUCCED,
        LOADING_FAILED
    }

    public enum ASSET_STAY_TYPE
    {
        USE_LIFE
    }

    public enum ATTACH_FOLLOW_TYPE
    {
        /// <summary>
        /// ATTACHED is 0, the default follow mode.
        /// </summary>
        ATTACHED,
        FLOAT,
        SURROUND
    }

    public enum LOADPRIORITY
    {
        NORMAL
    }

    public enum ACTIONLAYER
    {
    }

    public enum SkinModelType
    {
        All
    }

    public enum UEActionMixType
    {
        UpMix,
        DownMix
    }

    public enum ResStatus
    {
        /// <summary>
        /// NONE is 0, the default for an unset status.
        /// </summary>
        NONE,
        WAIT,
        OK,
        ERROR
    }

    public enum LoggerFile
    {
        LF_DEFAULT
    }
}
