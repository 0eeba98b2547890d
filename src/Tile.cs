/*
 * Keeps each mark as a flag and repaints the renderer whenever one changes, choosing one colour by
 * fixed precedence. A press, which the example sends as an OnMouseDown message, acts only during
 * the player's turn. An attackable tile with an enemy hands the player to EnemyManager, and a
 * movable free tile asks PlayerManager to move the player there.
 */
using UnityEngine;

/// <summary>
/// One square of the grid. Its colour shows its strongest mark, and a click on it during the player's
/// turn attacks the enemy on it or moves the player there.
/// </summary>
public class Tile : MonoBehaviour
{
    /// <summary>
    /// Other scripts set these occupancy flags. OnMouseDown reads them, but they never change the
    /// colour.
    /// </summary>
    public bool playerOnIt;
    public bool enemyOnIt;
    [SerializeField] private SpriteRenderer tileRenderer;
    [SerializeField] private Color baseColor;
    [SerializeField] private Color offsetColor;
    [SerializeField] private Color movableColor;
    [SerializeField] private Color attackableColor;
    [SerializeField] private Color enemyColor;
    [SerializeField] private Color incomingColor;
    private bool isOffset;
    private bool movable;
    private bool attackable;
    /// <summary>
    /// This colour flag is separate from enemyOnIt.
    /// </summary>
    private bool enemy;
    private bool incoming;

    public void SetColor(bool isOffset)
    {
        this.isOffset = isOffset;
        ShowColor();
    }

    public void MovableTile()
    {
        movable = true;
        ShowColor();
    }

    public void UnmovableTile()
    {
        movable = false;
        ShowColor();
    }

    public void AttackableTile()
    {
        attackable = true;
        ShowColor();
    }

    public void UnattackableTile()
    {
        attackable = false;
        ShowColor();
    }

    public void EnemyTile()
    {
        enemy = true;
        ShowColor();
    }

    public void NonenemyTile()
    {
        enemy = false;
        ShowColor();
    }

    public void MarkedTile()
    {
        // Nothing in this class sets incoming back to false.
        incoming = true;
        ShowColor();
    }

    /// <summary>
    /// Precedence is enemy, then movable, then attackable, then incoming, then the checkerboard
    /// base. A tile that is both movable and attackable shows the movable colour.
    /// </summary>
    private void ShowColor()
    {
        if (enemy)
        {
            tileRenderer.color = enemyColor;
        }
        else if (movable)
        {
            tileRenderer.color = movableColor;
        }
        else if (attackable)
        {
            tileRenderer.color = attackableColor;
        }
        else if (incoming)
        {
            tileRenderer.color = incomingColor;
        }
        else
        {
            tileRenderer.color = isOffset ? offsetColor : baseColor;
        }
    }

    private void OnMouseDown()
    {
        if (GameManager.Instance.state != GameState.PlayerTurn)
        {
            return;
        }

        // Attack is checked before move. A tile with an enemy on it does nothing unless it is
        // attackable.
        if (attackable && enemyOnIt)
        {
            EnemyManager.Instance.GetEnemyOnTile(this, PlayerManager.Instance.PassPlayer());
        }
        else if (movable && !enemyOnIt && !playerOnIt)
        {
            PlayerManager.Instance.MovePlayer(this);
        }
    }
}
