/*
 * Startup state that waits for Game.isReady and then names the next state.
 */
using LORVETRO;
using Stars;

public class FTInitState : GameState
{
    public override string update(float d)
    {
        // Returns an empty string while the game is missing or not ready. Once it is ready, hotfix
        // builds go to Init_UpdateRes and others go to Init_Load.
        if (Game.Get() != null && Game.Get().isReady())
        {
            if (FTConfig.setupConfig.openHotfix)
            {
                return STDef.Init_UpdateRes;
            }
            else
            {
                return STDef.Init_Load;
            }
        }

        return "";
    }

    public override void start()
    {

    }

    public override void over()
    {

    }

    public override string postEvent(FSMEvent_C evt)
    {
        return "";
    }
}
