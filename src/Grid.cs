using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The board of child GridCells: places the player from PlayerPool on StartCell and, on each
/// arrival, tells it its cell and lists the cells it may walk to.
/// </summary>
public class Grid : MonoBehaviour
{
    public static Grid instance;
    public static GameObject PlayerObject;

    public GridCell StartCell;
    public bool GameOver;
    public List<GridCell> PossibleCellOptions = new List<GridCell>();

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        PlayerObject = PlayerPool.Instance.Pop();
        PlayerObject.transform.position = StartCell.transform.position - Vector3.forward;
        Player.walkPitch = 1f;
        PlayerOnNewBlock();
    }

    public void ClearAdjacentList()
    {
        PossibleCellOptions.Clear();
    }

    /// <summary>
    /// The cell nearest the player in x and y becomes its CurrentCell and its parent; an End cell
    /// ends the game, any other offers the cells one unit away along x or y.
    /// </summary>
    public void PlayerOnNewBlock()
    {
        var player = PlayerObject.GetComponent<Player>();
        var cells = GetComponentsInChildren<GridCell>();
        var position = PlayerObject.transform.position;

        var current = cells.OrderBy(cell => Math.Abs(cell.transform.position.x - position.x) + Math.Abs(cell.transform.position.y - position.y)).First();
        player.CurrentCell = current;
        PlayerObject.transform.SetParent(current.transform);

        ClearAdjacentList();
        if (current.Type == Sweeper.Types.End)
        {
            GameOver = true;
            return;
        }

        foreach (var cell in cells)
        {
            var dx = Math.Abs(cell.transform.position.x - current.transform.position.x);
            var dy = Math.Abs(cell.transform.position.y - current.transform.position.y);
            if (Math.Abs(dx + dy - 1f) < 0.01f && Math.Min(dx, dy) < 0.01f)
                PossibleCellOptions.Add(cell);
        }
    }
}
