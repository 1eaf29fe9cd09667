/*
 * Wraps one table layout as an array of card positions.
 */
using UnityEngine;

class CardLayout
{
    public CardLayout(Vector3[] cardPositions)
    {
        // Stores the caller's array itself, not a copy.
        positions = cardPositions;
    }
    public Vector3[] positions;
}
