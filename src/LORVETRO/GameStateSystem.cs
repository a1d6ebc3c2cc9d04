/*
 * Builds the top-level state machine: FTGameState is added as "Game" with an empty third argument,
 * and the init, resource-update, load, login and start states are each added with "Game" as that
 * argument. The machine starts in "Init". backToLogin posts a "Login" event to the GameLogic found
 * through Game.
 */
using Stars;
namespace LORVETRO
{
    public class GameStateSystem : GameLogic
    {
        public override void init()
        {
            fsm_ = new FSM_C();

            GameState oldState = null;

            oldState = new FTGameState();
            fsm_.addState("Game", oldState, "");

            oldState = new FTInitState();
            fsm_.addState("Init", oldState, "Game");

            oldState = new FTInit_UpdateResState();
            fsm_.addState("Init_UpdateRes", oldState, "Game");

            oldState = new FTInit_LoadState();
            fsm_.addState("Init_Load", oldState, "Game");

            oldState = new FTLoginState();
            fsm_.addState("Login", oldState, "Game");

            oldState = new FTStartState();
            fsm_.addState("Start", oldState, "Game");

            fsm_.init("Init");
        }

        public static void backToLogin()
        {
            Game.Get().findObject<GameLogic>().postEvt(new FSMEvent_C("Login"));
        }
    }
}
