/*
 * Holds the chosen block index, which Host.Print reports as held block.
 */
using UnityEngine;

public class Inventory : MonoBehaviour
{
    public ushort heldBlock;

    public void SetHeldBlock(ushort index)
    {
        heldBlock = index;
    }
}
