/*
 * Lets the side to move drag a checkers piece with the mouse, drop it on a square and pass the
 * step to the game model. A press records the start position and, after 0.4 seconds, shakes pieces
 * in kid games and lights the legal squares. A drag follows the cursor and raycasts for the square
 * beneath, and a release accepts the drop only if that square is in _legalMoves, otherwise
 * snapping back. CheckIfCanKill then applies the step: if the same piece can capture again it
 * freezes all others by prefixing their tags with "z", else it records the turn and asks the
 * provider to analyse it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DragDrop : GameObManager
{
    RaycastHit hit;
    Vector2 mousePos;
    Ray ray;
    // string that I put at tag of box were my piece triggered
    string triggedTag;
    Vector3 point;
    Vector3 setPos;

    bool whiteKing;
    bool blackKing;

    bool playerTurn;

    bool setKingTemp;
    Turn turn;
    Move move;
    bool isKing;
    string changeTagTemp;
    string changeTagToKing;
    Position startPos;
    Position endPos;
    Position killed;
    bool amIKing;
    KilledPiece killedPieceEnum;
    /// <summary>
    /// Every step applied through CheckIfCanKill, copied into a Turn once no further capture
    /// follows.
    /// </summary>
    List<Move> moves = new List<Move>();
    void Start()
    {
        killedPieces.Add(gameObject, tag);
        playerTurn = Singleton<Manager>.Instance.gameProvider.gameModel().isPlayer1Turn;
    }
    void OnMouseDown()
    {
        playerTurn = Singleton<Manager>.Instance.gameProvider.gameModel().isPlayer1Turn;
        // Started by name so OnMouseUp can stop it; a click released within its 0.4 second wait
        // shows no helpers or shaking.
        StartCoroutine("CheckCurrTrigger");
        lastPos = transform.position;
    }
    void OnMouseDrag()
    {
        if ((!playerTurn && gameObject.tag.Substring(0, 1) == "B") || (playerTurn && gameObject.tag.Substring(0, 1) == "W"))
        {
            point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            point.z = -5;
            gameObject.transform.position = point;
            // The piece sits at z = -5 so this ray, cast from it toward +z for up to 200 units,
            // meets the square under the cursor.
            ray = new Ray(gameObject.transform.position, new Vector3(0, 0, 100));
            if (Physics.Raycast(ray, out hit, 200))
            {
                // The last square hit during the drag is the drop target; setPos keeps its
                // position at z = -0.1 for a legal drop.
                triggedTag = hit.transform.tag;
                MovesTo = new Position(hit.transform.tag);
                setPos = hit.transform.position;
                setPos.z = -0.1f;
            }
        }
    }

    void OnMouseUp()
    {
        DisableShakingForKids();
        CheckIfLegalMove();
        _legalMoves.Clear();
        HideHelper();
        Singleton<Manager>.Instance.gameProvider.gameModel().printBoard();
    }

    /// <summary>
    /// Code before the first yield runs at once, so isKing reflects the tag before CheckForKing can
    /// crown the piece; the rest runs 0.2 seconds later, after CheckIfLegalMove has set MovesTo and
    /// called KilledPiece.
    /// </summary>
    public IEnumerator CheckIfCanKill()
    {
        var gameModel = Singleton<Manager>.Instance.gameProvider.gameModel();
        var gameModelProvider = Singleton<Manager>.Instance.gameProvider;
        isKing = (gameObject.tag == "WhiteKing" || gameObject.tag == "BlackKing") ? true : false;
        yield return new WaitForSeconds(.2f);
        _attackMoves = gameModel.GetAttackMoves(MovesTo);
        killed = new Position(killedPiece.ToString());
        if (killed != Position.PositionNone)
        {
            killedPieceEnum = (KilledPiece)gameModel.currentBoard()[killed];
        }
        move = new Move(MovesFrom, MovesTo, killed, isKing, killedPieceEnum);
        moves.Add(move);
        gameModel.ApplyMove(move);
        // Queried again after ApplyMove so the attacks are those from the landing square on the
        // updated board.
        _attackMoves = gameModel.GetAttackMoves(MovesTo);
        amIKing = (move.endPos.row == 0 || move.endPos.row == gameModel.rows - 1) ? true : false;
        if ((killedPiece != 0 && _attackMoves.Count > 0) || (amIKing && _attackMoves.Count > 0 && killedPiece != 0))
        {
            // All 12 white and 12 black tags get a "z" prefix so OnMouseDrag refuses them; the
            // loop stops at the first index where either tag already starts with "z", so a later
            // jump in the chain adds no second prefix.
            for (int i = 0; i < 12; i++)
            {
                if (gameModelProvider.whitePieces[i].gameObject.tag.Substring(0, 1) == "z" || gameModelProvider.blackPieces[i].gameObject.tag.Substring(0, 1) == "z")
                {
                    break;
                }
                gameModelProvider.whitePieces[i].gameObject.tag = "z" + gameModelProvider.whitePieces[i].gameObject.tag;
                gameModelProvider.blackPieces[i].gameObject.tag = "z" + gameModelProvider.blackPieces[i].gameObject.tag;

            }
            setKingTemp = Piece.isKing((Piece.PieceType)gameModel.currentBoard()[MovesTo]);
            changeTagTemp = gameModel.isPlayer1Turn ? "White" : "Black";
            changeTagToKing = (setKingTemp == true && gameModel.isPlayer1Turn == true) ? "WhiteKing" : "BlackKing";
            // Strips the "z" from the jumping piece only, so it alone can go on. The king state is
            // the model's after this step, so a man crowned by this jump stays a king.
            gameObject.tag = setKingTemp ? changeTagToKing : changeTagTemp;
        }
        else
        {
            // The turn is finished. It copies the accumulated steps so later additions to moves do not
            // change the recorded turn.
            turn = new Turn();
            turn.isWhite = gameModel.isPlayer1Turn;
            List<Move> tempList = new List<Move>();
            tempList.AddRange(moves);
            turn.moves = tempList;
            Singleton<Manager>.Instance.gameProvider.CallGameAnalyse(0, turn, moves);
            if (gameModel.gameSettings().typeOfGame == TypeOfGame.OnlineGame)
            {
                Singleton<Manager>.Instance.gameProvider.DisableMovement();
            }
        }
    }

    IEnumerator CheckCurrTrigger()
    {
        yield return new WaitForSeconds(0.4f);

        if ((!playerTurn && gameObject.tag.Substring(0, 1) == "B") || (playerTurn && gameObject.tag.Substring(0, 1) == "W"))
        {
            if (Singleton<Manager>.Instance.gameProvider.isKidGame && Singleton<Manager>.Instance.gameProvider.gameSettings().typeOfGame != TypeOfGame.OnlineGame)
            {
                StartCoroutine("ShakePieces");
            }
            if (ShowHelper())
            {
                // _legalMoves must already hold the destinations; each trigger whose tag matches
                // one is made visible.
                foreach (Position p in _legalMoves)
                {
                    foreach (GameObject go in triggers)
                    {
                        if (go.tag == p.ToTag())
                        {
                            go.renderer.enabled = true;
                        }

                    }
                }
            }


        }

    }

    /// <summary>
    /// A non-matching entry sends the piece back to lastPos, but a match then snaps it to setPos
    /// and breaks out, so the piece ends on the square only when triggedTag is in the list; an
    /// empty list leaves it at lastPos.
    /// </summary>
    void CheckIfLegalMove()
    {
        foreach (Position p in _legalMoves)
        {
            if (p.ToTag() == triggedTag)
            {
                StartCoroutine("CheckIfCanKill");
                transform.position = setPos;
                // getting where the user move from and where to
                KilledPiece(Convert.ToInt32(MovesFrom.ToTag()), Convert.ToInt32(triggedTag));
                MovesTo = new Position(triggedTag);
                CheckForKing(MovesTo);
                // playing pieces movement sfx
                Singleton<Manager>.Instance.SoundManager.PlayPieceMoveSFX();
                if (new Position(p.ToTag()) == MovesTo)
                {
                    break;
                }
            }
            else
            {
                gameObject.transform.position = lastPos;
            }
        }
        if (_legalMoves.Count == 0)
        {
            gameObject.transform.position = lastPos;
        }
    }

    bool ShowHelper()
    {
        GameModel model = Singleton<Manager>.Instance.gameProvider.gameModel();
        // Example: an AI game at aiDepth 3 shows helpers and at aiDepth 4 does not; local games
        // always do, online games never.
        return ((AIPlayer.aiDepth <= 3 && model.gameSettings().typeOfGame == TypeOfGame.AI) || model.gameSettings().typeOfGame == TypeOfGame.Local);
    }

    IEnumerator ShakePieces()
    {
        GameModel gameModel = Singleton<Manager>.Instance.gameProvider.gameModel();
        yield return new WaitForSeconds(0.1f);
        print("ShakePieces");
        gameModel.ShakePieces(Singleton<Manager>.Instance.gameProvider.movesFrom);
    }

    void DisableShakingForKids()
    {
        // Both coroutines were started by name, which lets them be stopped by name here.
        StopCoroutine("CheckCurrTrigger");
        StopCoroutine("ShakePieces");
        if (Singleton<Manager>.Instance.gameProvider.pieceToStopShaking != null)
        {
            iTween.Stop(Singleton<Manager>.Instance.gameProvider.pieceToStopShaking);
        }
    }
    /// <summary>
    /// Black is crowned on row 0 and white on row rows - 1; the side comes from isPlayer1Turn, so
    /// the call must come while that still names the mover.
    /// </summary>
    public void CheckForKing(Position _to)
    {
        GameModel gameModel = Singleton<Manager>.Instance.gameProvider.gameModel();
        if (_to.row == 0 && !gameModel.isPlayer1Turn)
        {
            if (gameObject.GetComponent<Animator>().enabled == true)
            {
                gameObject.GetComponent<Animator>().enabled = false;
            }
            gameObject.GetComponent<SpriteRenderer>().sprite = Singleton<Manager>.Instance.gameProvider.SpriteChecker(gameModel.gameSettings().colorPlayer2, true);
            // The drag check reads only the first letter, so the crowned piece stays draggable by
            // its own side.
            gameObject.tag = "BlackKing";
            gameObject.name = "BlackKing";
        }
        else if (_to.row == Singleton<Manager>.Instance.gameProvider.gameModel().rows - 1 && gameModel.isPlayer1Turn)
        {
            if (gameObject.GetComponent<Animator>().enabled == true)
            {
                gameObject.GetComponent<Animator>().enabled = false;
            }
            gameObject.GetComponent<SpriteRenderer>().sprite = Singleton<Manager>.Instance.gameProvider.SpriteChecker(gameModel.gameSettings().colorPlayer1, true);
            gameObject.tag = "WhiteKing";
            gameObject.name = "WhiteKing";
        }
    }
    void HideHelper()
    {

        foreach (GameObject go in triggers)
        {
            go.renderer.enabled = false;

        }
    }
}
