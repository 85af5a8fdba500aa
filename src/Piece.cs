/*
 * Encodes pieces as byte flags (2 white, 4 black, 1 king) and tests each flag by bitwise AND.
 */
using JsonFx.Json;
using UnityEngine;

public static class Piece
{
    public enum PieceType : byte
    {
        Empty = 0x0000,
        White = 0x0002,
        WhiteKing = 0x0003,
        Black = 0x0004,
        BlackKing = 0x0005,
    };

    public static bool isWhite(PieceType piece)
    {
        return (byte)(piece & PieceType.White) > 0;
    }

    public static bool isBlack(PieceType piece)
    {
        return (byte)(piece & PieceType.Black) > 0;
    }

    public static bool isKing(PieceType piece)
    {
        // WhiteKing 3 and BlackKing 5 both have bit 0 set.
        return ((byte)piece & 1) > 0;
    }
}
