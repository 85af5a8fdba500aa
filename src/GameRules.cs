/*
 * Judges the board after each turn and ends the game on a win or a draw. GameAnalysis counts men
 * and kings in triggedWithMe, a map from numeric square keys to tags. When capture is compulsory
 * it rewrites the tags of the pieces able to capture into their draggable form, then tests three
 * draw conditions, two of them through counters kept across calls. CheckForFutureMove makes the
 * side to move lose when it has no legal move, and ShowGiveInMenu offers a give-in menu at set
 * turn counts in AI games. Wins and draws show the end menu, raise the score in online games and
 * set showGiveIn, which stops further give-in offers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameRules : GameObManager
{
    GameState gameState;
    GameObject[] whitePieces;
    GameObject[] blackPieces;
    /// <summary>
    /// ruleOneCounter and ruleFourCounter survive between GameAnalysis calls; each adds one per
    /// latest turn whose isKing() is true and whose first step captures nothing, and drops to 0
    /// when such a turn captures.
    /// </summary>
    int ruleOneCounter = 0;
    int ruleFourCounter = 0;
    public List<int> pieceCanAttack;

    /// <summary>
    /// Set once an end menu or win sound has been shown; it stops ShowGiveInMenu from offering to
    /// give in.
    /// </summary>
    bool showGiveIn;
    /// <summary>
    /// History length at which the give-in menu is next offered in AI games: 30, then 40, 50 and so
    /// on.
    /// </summary>
    int giveInCounter = 30;

    /// <summary>
    /// Clears the pieces map, tweens the 12 white pieces to triggers 0 to 11 and the 12 black ones
    /// to triggers 20 to 31 over 2 seconds, and resets every tag to plain "White" or "Black",
    /// dropping king and "z" forms.
    /// </summary>
    public void BackToPosAnim()
    {
        GameObManager.pieces.Clear();
        print(GameObManager.pieces.Count);
        whitePieces = Singleton<Manager>.Instance.gameProvider.whitePieces;
        blackPieces = Singleton<Manager>.Instance.gameProvider.blackPieces;
        for (int i = 0; i < 12; i++)
        {
            iTween.MoveTo(whitePieces[i], triggers[i].gameObject.transform.position, 2);
            whitePieces[i].gameObject.tag = "White";
            iTween.MoveTo(blackPieces[i], triggers[i + 20].gameObject.transform.position, 2);
            blackPieces[i].gameObject.tag = "Black";
        }
    }

    public GameState GameAnalysis(List<Turn> gameHistory, Dictionary<int, string> triggedWithMe)
    {
        whitePieces = Singleton<Manager>.Instance.gameProvider.whitePieces;
        blackPieces = Singleton<Manager>.Instance.gameProvider.blackPieces;
        print("GameAnalysis");
        int blackKingCounter = 0;
        int blackCounter = 0;

        int whiteKingCounter = 0;
        int whiteCounter = 0;

        for (int i = 0; i < 8; i++)
        {
            for (int j = 0; j < 8; j++)
            {
                // Keys are (i + 1) * 100 + (j + 1), so i = 2, j = 4 gives 305; only squares with i
                // + j even are read. Prefixed tags such as "zWhite" match none of the four names
                // and go uncounted.
                var xy = (i + 1) * 100 + (j + 1);
                if ((i + j) % 2 == 0)
                {
                    if (triggedWithMe.ContainsKey(xy))
                    {
                        string t = triggedWithMe[xy];
                        if (t == "Black")
                        {
                            blackCounter++;
                        }
                        else if (t == "BlackKing")
                        {
                            blackKingCounter++;
                        }
                        else if (t == "White")
                        {
                            whiteCounter++;
                        }
                        else if (t == "WhiteKing")
                        {
                            whiteKingCounter++;
                        }
                    }
                }
            }
        }

        GameModel model = Singleton<Manager>.Instance.gameProvider.gameModel();

        string userPiece = (model.isPlayer1Turn ? "White" : "Black");
        string userKingPiece = (model.isPlayer1Turn ? "WhiteKing" : "BlackKing");
        pieceCanAttack = new List<int>();
        string attackTag = (model.isPlayer1Turn ? "WhiteKing" : "BlackKing");
        string setForKidsTag = (model.isPlayer1Turn ? "White" : "Black");
        // With compulsory capture, every piece of the side to move that has an attack move goes
        // into pieceCanAttack.
        if (model.gameSettings().shouldKill)
        {
            foreach (KeyValuePair<int, string> items in triggedWithMe)
            {
                if (items.Value == userPiece || items.Value == userKingPiece)
                {
                    ArrayList testingMOve = new ArrayList();
                    Position p = new Position(items.Key.ToString());
                    testingMOve.AddRange(model.GetAttackMoves(p));

                    if (testingMOve.Count > 0)
                    {
                        pieceCanAttack.Add(items.Key);
                        if (items.Value == userKingPiece)
                        {
                            attackTag = userKingPiece;
                        }
                        else
                        {
                            setForKidsTag = userPiece;
                        }
                    }
                }
            }
            foreach (int i in pieceCanAttack)
            {
                print("Pieces Can attack  = " + i);
                Singleton<Manager>.Instance.gameProvider.DisableMovement();
                GameObject go = GameObManager.pieces[new Position(i.ToString())];
                // After DisableMovement, each piece in pieceCanAttack gets a tag starting with its
                // side's letter, the form the drag check in DragDrop accepts: a "z"-prefixed man
                // gets back its plain tag and any other tag becomes the side's king tag.
                go.tag = (go.tag == "z" + setForKidsTag) ? setForKidsTag : attackTag;
            }
            // When nothing can capture, or capture is not compulsory, movement is re-enabled after
            // 1 or 0.2 seconds respectively, except in AI games.
            if (pieceCanAttack.Count == 0 && model.gameSettings().typeOfGame != TypeOfGame.AI)
            {
                Singleton<Manager>.Instance.gameProvider.EnableMovementAfterAI(1f);
            }
        }
        else
        {
            if (model.gameSettings().typeOfGame != TypeOfGame.AI)
            {
                Singleton<Manager>.Instance.gameProvider.EnableMovementAfterAI(.2f);
            }
        }

        // Rule one needs at least 30 turns and, after a black turn, black holding only kings, at
        // least three, against one white king and no white men, or the same with colours swapped.
        if (gameHistory.Count >= 30)
        {
            if ((gameHistory[gameHistory.Count - 1].isWhite == false && blackCounter == 0 && blackKingCounter >= 3 && whiteKingCounter == 1 && whiteCounter == 0) ||
                (gameHistory[gameHistory.Count - 1].isWhite && whiteCounter == 0 && whiteKingCounter >= 3 && blackKingCounter == 1 && blackCounter == 0))
            {
                // This loop covers only the latest turn, so each call moves ruleOneCounter by at
                // most one step.
                for (int i = gameHistory.Count - 1; i < gameHistory.Count; i++)
                {
                    if (gameHistory[i].isKing())
                    {
                        if (gameHistory[i].moves[0].killedPos == Position.PositionNone)
                        {
                            ruleOneCounter++;
                        }
                        else
                        {
                            ruleOneCounter = 0;
                        }
                    }
                }
            }
        }
        // Fires only on the call where the counter is exactly 15; the draw adds 1 to an online
        // score.
        if (ruleOneCounter == 15)
        {
            Singleton<Manager>.Instance.InGameMenuOb.ShowEndManu();
            showGiveIn = true;
            if (Singleton<Manager>.Instance.gameProvider.gameSettings().typeOfGame == TypeOfGame.OnlineGame)
            {
                PlayGameServices.submitScore("YOUR_LEADERBOARD_ID", GPGSEventListener.score + 1);
            }
            print("Draw Rule One ");
        }

        // Rule 2 & 3
        bool blackCheck = (blackKingCounter + blackCounter == 3) ? true : false;
        // blackCheck and whiteCheck are true when that side has exactly three pieces, men and
        // kings together.
        bool whiteCheck = (whiteKingCounter + whiteCounter == 3) ? true : false;

        int testCounter = 0;
        if (gameHistory.Count > 30)
        {
            for (int i = 0; i < 8; i++)
            {
                // testCounter takes 101, 202, up to 808, the keys with i equal to j. With more
                // than 30 turns and three pieces against a lone king, a king of either colour on
                // any of those squares ends the game as a draw.
                testCounter += 101;
                if ((gameHistory[gameHistory.Count - 1].isWhite == false && blackCheck && whiteKingCounter == 1 && whiteCounter == 0) ||
                    (gameHistory[gameHistory.Count - 1].isWhite && whiteCheck && blackKingCounter == 1 && blackCounter == 0))
                {


                    if (triggedWithMe.ContainsKey(testCounter))
                    {
                        if (triggedWithMe[testCounter] == "WhiteKing" || triggedWithMe[testCounter] == "BlackKing")
                        {
                            Singleton<Manager>.Instance.InGameMenuOb.ShowEndManu();
                            showGiveIn = true;
                            if (Singleton<Manager>.Instance.gameProvider.gameSettings().typeOfGame == TypeOfGame.OnlineGame)
                            {
                                PlayGameServices.submitScore("YOUR_LEADERBOARD_ID", GPGSEventListener.score + 1);
                            }
                            print("Rule 3 Draw");
                        }
                    }
                }

            }
        }

        // Rule 4
        if (gameHistory.Count >= 30 && blackCounter > 0 && whiteCounter > 0)
        {
            // Rule four applies only while both sides still have men; as with rule one, only the
            // latest turn is examined, and the end menu appears when ruleFourCounter reaches
            // exactly 15.
            for (int i = gameHistory.Count - 1; i < gameHistory.Count; i++)
            {
                if (gameHistory[i].isKing())
                {
                    if (gameHistory[i].moves[0].killedPos == Position.PositionNone)
                    {
                        ruleFourCounter++;
                    }
                    else
                    {
                        ruleFourCounter = 0;
                        print("Else ruleFourCounter = "+ruleFourCounter);
                    }
                }
            }
        }
        if (ruleFourCounter == 15)
        {
            if (Singleton<Manager>.Instance.gameProvider.gameSettings().typeOfGame == TypeOfGame.OnlineGame)
            {
                PlayGameServices.submitScore("YOUR_LEADERBOARD_ID", GPGSEventListener.score + 1);
            }
            print("Kings Moves 15 time and no kills");
            showGiveIn = true;
            Singleton<Manager>.Instance.InGameMenuOb.ShowEndManu();
        }

        // Checked after the draw rules on every call, whatever they found.
        CheckForFutureMove();
        if (model.gameSettings().typeOfGame == TypeOfGame.OnlineGame)
        {
            Singleton<Manager>.Instance.gameProvider.DisableMovement();
        }

        return gameState;
    }

    /// <summary>
    /// Looks for a legal move of the side to move and stops at the first piece that has one; it
    /// reads the triggedWithMe member, not GameAnalysis's parameter of that name. With none found,
    /// the side to move loses: black to move means player 1's colour wins, and an online win adds 3
    /// to the score.
    /// </summary>
    public void CheckForFutureMove()
    {
        ArrayList testingMOve = new ArrayList();
        GameModel model = Singleton<Manager>.Instance.gameProvider.gameModel();
        string userPiece = (model.isPlayer1Turn ? "White" : "Black");
        string userKingPiece = (model.isPlayer1Turn ? "WhiteKing" : "BlackKing");
        foreach (KeyValuePair<int, string> items in triggedWithMe)
        {
            if (items.Value == userPiece || items.Value == userKingPiece)
            {
                Position p = new Position(items.Key.ToString());
                testingMOve.AddRange(model.GetLegalMoves(p));

                if (testingMOve.Count > 0)
                {
                    break;
                }
            }
        }
        if (testingMOve.Count == 0)
        {
            print("There is no more moves ");
            if (userPiece == "Black")
            {
                print("White WOn");
                Singleton<Manager>.Instance.InGameMenuOb.ShowEndManu(Singleton<Manager>.Instance.gameProvider.gameSettings().colorPlayer1);
                if (Singleton<Manager>.Instance.gameProvider.gameSettings().typeOfGame == TypeOfGame.OnlineGame)
                {
                    PlayGameServices.submitScore("YOUR_LEADERBOARD_ID", GPGSEventListener.score + 3);
                }
                PlayWinLoseSFX(model);
            }
            else
            {
                print("Black WOn");
                Singleton<Manager>.Instance.InGameMenuOb.ShowEndManu(Singleton<Manager>.Instance.gameProvider.gameSettings().colorPlayer2);
                if (Singleton<Manager>.Instance.gameProvider.gameSettings().typeOfGame == TypeOfGame.OnlineGame)
                {
                    PlayGameServices.submitScore("YOUR_LEADERBOARD_ID", GPGSEventListener.score + 3);
                }
                PlayWinLoseSFX(model);
            }
        }
        // Reached whether or not the game ended; showGiveIn is what keeps the offer from appearing
        // after an end.
        ShowGiveInMenu();
    }
    /// <summary>
    /// A side wins when killedPieces holds no value exactly equal to the opponent's plain tag;
    /// values such as "BlackKing" do not count.
    /// </summary>
    void CheckWhoWon()
    {
        GameModel model = Singleton<Manager>.Instance.gameProvider.gameModel();
        if (model.isPlayer1Turn && !killedPieces.ContainsValue("Black"))
        {
            print("White WOn");
            Singleton<Manager>.Instance.InGameMenuOb.ShowEndManu(Singleton<Manager>.Instance.gameProvider.gameSettings().colorPlayer1);
            if (Singleton<Manager>.Instance.gameProvider.gameSettings().typeOfGame == TypeOfGame.OnlineGame)
            {
                PlayGameServices.submitScore("YOUR_LEADERBOARD_ID", GPGSEventListener.score + 3);
            }
            PlayWinLoseSFX(model);
        }
        if (!model.isPlayer1Turn && !killedPieces.ContainsValue("White"))
        {
            print("Black WOn");
            Singleton<Manager>.Instance.InGameMenuOb.ShowEndManu(Singleton<Manager>.Instance.gameProvider.gameSettings().colorPlayer2);
            if (Singleton<Manager>.Instance.gameProvider.gameSettings().typeOfGame == TypeOfGame.OnlineGame)
            {
                PlayGameServices.submitScore("YOUR_LEADERBOARD_ID", GPGSEventListener.score + 3);
            }
            PlayWinLoseSFX(model);
        }
        ShowGiveInMenu();
    }
    void ShowGiveInMenu()
    {
        List<Turn> tempHistory = Singleton<Manager>.Instance.gameProvider.gameModel().turnHistory;
        // Example: with giveInCounter at 30, the menu appears when the history holds exactly 30
        // turns and the next offer waits for 40.
        if (tempHistory.Count == giveInCounter && Singleton<Manager>.Instance.gameProvider.gameSettings().typeOfGame == TypeOfGame.AI && !showGiveIn)
        {
            Singleton<Manager>.Instance.InGameMenuOb.ShowGiveInMenu();
            Singleton<Manager>.Instance.gameProvider.DisableMovement();
            giveInCounter += 10;
        }
    }

    /// <summary>
    /// In AI games the lose sound plays when player1 is an AIPlayer and the win sound otherwise;
    /// other game types play the win sound. Each branch stops the background music, and showGiveIn
    /// is set at the end.
    /// </summary>
    public void PlayWinLoseSFX(GameModel gameModel)
    {
        if (gameModel.gameSettings().typeOfGame == TypeOfGame.Local && gameModel.gameSettings().typeOfGame == TypeOfGame.OnlineGame)
        {
            Singleton<Manager>.Instance.SoundManager.StopBackgroundMusic();
            Singleton<Manager>.Instance.SoundManager.PlayWinPVPSFX();
        }
        else if (gameModel.gameSettings().typeOfGame == TypeOfGame.AI)
        {
            Singleton<Manager>.Instance.SoundManager.StopBackgroundMusic();
            if (gameModel.player1 is AIPlayer)
            {
                Singleton<Manager>.Instance.SoundManager.PlayLoseSFX();
            }
            else
            {
                Singleton<Manager>.Instance.SoundManager.PlayWinSFX();
            }
        }
        else
        {
            Singleton<Manager>.Instance.SoundManager.StopBackgroundMusic();
            Singleton<Manager>.Instance.SoundManager.PlayWinSFX();
        }
        showGiveIn = true;
    }
}
