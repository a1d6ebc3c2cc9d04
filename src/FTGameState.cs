/*
 * Game state that, on start, maps SEND_MSG_TO_GAME_LOGIC notifications to
 * SendMsgToGameLogicCommand; leaving the state does nothing.
 */
using LORVETRO;
using Stars;
using PureMVC.Interfaces;
using PureMVC.Patterns.Facade;
using PureMVC.Patterns.Command;


public class FTGameState : GameState
{
    public override void start()
    {
        Game.Get().RegisterCommand("SEND_MSG_TO_GAME_LOGIC", () =>
        {
            return new SendMsgToGameLogicCommand();
        });
    }

    public override void over()
    {
        
    }
}
