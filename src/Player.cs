using UnityEngine;
using System.Collections.Generic;
using Rewired;

/// <summary>
/// Reads pointer input to tell a click on a tile from a press-and-hold that paints flags, then
/// walks the character and plays stepped tile sounds.
/// </summary>
public class Player : MonoBehaviour
{
	public bool OnTitle = false;
	public int LayerOrder;
	public float EndCellYOffset;

	[Header("Mouse Values")]
	public float ClickTime;	// time in seconds that will be considered a click
	Vector3 m_ClickPoint;		// point in space where we clicked
	float m_MouseTime;			// time the mouse button is being held
	GridCell m_TargetCell;		// cell currently being shown as the target by mouse/touch
	GridCell m_FirstCell;		// cell where we first held the mouse down
	
	public event System.Action<Vector3> Evt_PlayerClick;
	
	bool m_TriggeredHeld = false;
	bool m_ChangedCell = false;
	bool m_PaintStarted = false;
	List<GridCell> m_PaintedCells;

	LTDescr m_BroomTween;

	[HideInInspector]
	public GridCell nextCell;
	[HideInInspector]
	public GridCell CurrentCell;

	Animator m_BodyAnim;

	bool m_CanWalk = true;

	public Transform Skull, SkullShadow;

	// Variáveis que afetam o pitch do som de andar do personagem
	public static  float walkPitch = 1f;	// multiplicador, chega em 1f com a primeira caminhada do nível e vai subindo
	
	public event System.Action Evt_PlayerMoving;
	
	Rewired.Player player; // Rewired Player

	void Awake()
	{
		player = ReInput.players.GetPlayer( 0 );
	}

	void Start()
	{
		m_BodyAnim = GetComponent<CharacterAnimation>().BodyAnimator;
		m_PaintedCells = new List<GridCell>();
	}
	
	void Update() 
	{
		// The title screen copy of the player ignores all input.
		if(OnTitle) 
			return;
		
		// Escape closes the boxed tutorial first, then the dynamic tutorial, then toggles pause,
		// and only after game over and the end menu's animation leaves the level.
		if( Input.GetKeyDown( KeyCode.Escape ) ) 
		{
			if(MonoBehaviourSingleton<BoxedTutorial>.Instance.WindowActive)
			{
                MonoBehaviourSingleton<BoxedTutorial>.Instance.Hide();
			}
			else if( MonoBehaviourSingletonPersistent<TutorialDynamic>.Instance && MonoBehaviourSingletonPersistent<TutorialDynamic>.Instance.Active) 
			{
                MonoBehaviourSingletonPersistent<TutorialDynamic>.Instance.PressButton();
            }
            else if( !Grid.instance.GameOver ) 
			{
				MonoBehaviourSingleton<MenuPause>.Instance.Toggle();
			}
			else if( MonoBehaviourSingleton<EndLevelMenu>.Instance.AnimDone ) 
			{
				ButtonMenu.ExitButton();
			}
		}
       
        // Pointer input is ignored while paused or while the tutorial window is open, but Escape
        // is still handled above.
        if( MonoBehaviourSingleton<MenuPause>.Instance.State == MenuPause.States.Paused ||
            MonoBehaviourSingleton<BoxedTutorial>.Instance.WindowActive )
		    return;
        
		// Se apertou o botao
        if( Input.GetKeyDown( KeyCode.Mouse0 ) ) 
        {
            // Reseta as variáveis de controle de click
            m_ClickPoint = Vector3.up * 1000f;
            m_MouseTime = 0;
            m_ChangedCell = false;
            m_TriggeredHeld = false;
            m_PaintStarted = false;
            m_PaintedCells.Clear();

            // Pega qual célula foi clicada
            m_FirstCell = m_TargetCell = GetCellUnderPointer();

            // Se tem uma célula a informa que ela está em foco
            if( m_TargetCell && m_TargetCell != CurrentCell ) 
            {
                m_TargetCell.Feedback( "down" );
            }
        }

        if( Input.GetKey( KeyCode.Mouse0 ) ) 
        {
			// Atualiza o tempo que o mouse está apertado e pega a celula atual
			m_MouseTime += Time.deltaTime;
			UpdateTargetCell();

			// Verifica se mudou de célula antes do tempo limite
			if( m_MouseTime <= ClickTime && m_FirstCell != m_TargetCell ) 
			{
				m_ChangedCell = true;
			}
			
			// Se esse clique pode pintar (manter apertado)
			if( m_FirstCell != null && !m_TriggeredHeld )
			{
				bool startPaint = false;

				// A press held past ClickTime on the same cell starts painting; pressing on a
				// flagged cell starts it at once, so dragging from a flag clears flags.
				if( m_MouseTime > ClickTime && !m_ChangedCell )
					startPaint = true;
				if( m_FirstCell.IsFlagged )
					startPaint = true;

				if( startPaint )
				{
					m_TriggeredHeld = true;
					// The paint target is the opposite of the first cell's state; afterwards that
					// cell's flipped state is the state spread to other cells.
					FlagPaint( !m_FirstCell.IsFlagged );
				}
			}
            
            // Aumenta as células pintadas
            if( m_PaintStarted && m_TargetCell != null )
            {
				FlagPaint( m_FirstCell.IsFlagged );
			}
		}
			
		// Soltou
        if( Input.GetKeyUp( KeyCode.Mouse0 ) )
        {
			// Informa que a célula embaixo do ponteiro mudou
			if( m_TargetCell && m_TargetCell != CurrentCell ) 
			{
                m_TargetCell.Feedback( "up" );
			}
			
			// Se foi um click, ir para a célula apertada
			if( m_MouseTime <= ClickTime && m_FirstCell != null && m_FirstCell == m_TargetCell )
            {
                CellClick();
            }
        }
    }
    
    public void CellClick()
    {
		var target = m_TargetCell;

		target.CellClicked();
		Evt_PlayerClick?.Invoke(m_ClickPoint);
		
		// A press that painted any cell never also walks.
		if( m_PaintStarted )
			return;
		
		// Cells outside the grid's current move options only play the generic tile sound.
		if( Grid.instance.PossibleCellOptions.Contains( target ) )
			WalkToCell( target );
		else
			SoundEffectsPlayer.Instance.Play("sfx-gameplay-tile-generico");
    }

    /// <summary>
    /// Flips the target cell to toState at most once per press; special cells are never painted.
    /// </summary>
    public void FlagPaint( bool toState )
    {
		// Não pode pintar células especiais ou celulas ja pintadas neste slide
		if( m_TargetCell.IsSpecial() || m_PaintedCells.Contains( m_TargetCell ) )
			return;
			
		// Apenas muda de estado se tiver diferente
		if( m_TargetCell.IsFlagged != toState )
		{
			m_TargetCell.ToggleFlag();
			m_PaintStarted = true;
			m_PaintedCells.Add( m_TargetCell );
		}
    }

    /// <summary>
    /// Returns the first hit carrying a GridCell and records its hit point for the click event;
    /// null when nothing hits.
    /// </summary>
    GridCell GetCellUnderPointer() 
    {
        // Gera um raio a partir do ponteiro
        var ray = Camera.main.ScreenPointToRay( Input.mousePosition );

        // Tenta atingir alguma célula
        var hits = Physics.RaycastAll( ray );
        if( hits != null ) 
        {
            // Tenta pegar GridCell de cada hit
            GridCell hitCell;

            foreach( var hit in hits ) 
            {
                hitCell = hit.transform.GetComponent<GridCell>( );

                // Retorna se encontrou
                if( hitCell != null ) 
                {
					m_ClickPoint = hit.point;
					
                    return hitCell;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Sends "up" to the cell left and "down" to the cell entered, never to the cell the player
    /// stands on.
    /// </summary>
    void UpdateTargetCell() 
    {
        var hitCell = GetCellUnderPointer( );

        // Informa mudanças as celulas
        if( hitCell != m_TargetCell ) 
        {
            if( m_TargetCell && m_TargetCell != CurrentCell ) 
            {
                m_TargetCell.Feedback( "up" );
            }

            if( hitCell && hitCell != CurrentCell ) 
            {
                hitCell.Feedback( "down" );
            }
        }

        m_TargetCell = hitCell;
	}
    
    void WalkToCell(GridCell cell) 
    {
		if(!m_CanWalk) return;

		// Se a célula estiver com a flag, desativa ela
		if( cell.IsFlagged == true ) 
		{
            cell.ToggleFlag( );
            return;
        }
        
        // PATH DE MOVIMENTO NORMAL
        
        if( cell.Type == Sweeper.Types.End ) 
        {
		} else if( cell.IsSpecial() ) 
        {
        }

        nextCell = cell;
        

		// Som conforme o personagem anda pela quadra, dependendo de onde ele está andando
		// Aumenta o tom para cada Slide dado pelo player (quando chega em 1 ele zera a contagem)
		if(walkPitch >= 3) {
			if(cell.Type == Sweeper.Types.Plain)
				SoundEffectsPlayer.Instance.PlaySpecificPitch("sfx-gameplay-tile-azul-3", walkPitch - 2f);
			else if(cell.Type == Sweeper.Types.End)
				SoundEffectsPlayer.Instance.PlaySpecificPitch("sfx-gameplay-tile-final-3", walkPitch - 2f);
			else if(cell.IsSpecial())
				SoundEffectsPlayer.Instance.PlaySpecificPitch("sfx-gameplay-tile-especial-3", walkPitch - 2f);
        } else if(walkPitch >= 2) {
			if(cell.Type == Sweeper.Types.Plain)
				SoundEffectsPlayer.Instance.PlaySpecificPitch("sfx-gameplay-tile-azul-2", walkPitch - 1f);
			else if(cell.Type == Sweeper.Types.End)
				SoundEffectsPlayer.Instance.PlaySpecificPitch("sfx-gameplay-tile-final-2", walkPitch - 1f);
			else if(cell.IsSpecial())
				SoundEffectsPlayer.Instance.PlaySpecificPitch("sfx-gameplay-tile-especial-2", walkPitch - 1f);
		} else {
			if(cell.Type == Sweeper.Types.Plain)
				SoundEffectsPlayer.Instance.PlaySpecificPitch("sfx-gameplay-tile-azul-1", walkPitch);
			else if(cell.Type == Sweeper.Types.End)
				SoundEffectsPlayer.Instance.PlaySpecificPitch("sfx-gameplay-tile-final-1", walkPitch);
			else if(cell.IsSpecial())
				SoundEffectsPlayer.Instance.PlaySpecificPitch("sfx-gameplay-tile-especial-1", walkPitch);
		}

		walkPitch += 0.05f;

		Grid.instance.ClearAdjacentList();
			
			// Se está na vassoura reinicia a animação
			if( cell.Type != Sweeper.Types.End )
			{
				// Restarting the delayed call on each step means the broom idle only starts about
				// 1.46 s after the last step, and only if the body is then in Idle.
				if( m_BroomTween != null && LeanTween.isTweening(m_BroomTween.uniqueId) )
					LeanTween.cancel(m_BroomTween.uniqueId);
				m_BroomTween = LeanTween.delayedCall(1.4575f, ()=>
				{
					if(m_BodyAnim)
					{
						if(m_BodyAnim.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
						{
							var broomAnim = Grid.PlayerObject.GetComponent<CharacterAnimation>().BroomAnimator;
							
							broomAnim.CrossFadeInFixedTime("BroomIdle",0.1f);
							broomAnim.GetComponent<AnimationAnchors>().StopParticle(0);
                        }
                    }
				});
			}

		// Manda para o comando de movimentação do jogador
        var start = transform.position;
        // Subtracting forward pulls the player one unit toward the camera on z so it draws in
        // front of the cell.
        var end = cell.transform.position - Vector3.forward;	
        if( nextCell.Type == Sweeper.Types.End ) 
        {
			// Desce o player caso tenha chegado ao final
			end += Vector3.down * EndCellYOffset;
        }

		// Move player
        var cmd = new MovePlayerCmd(start, end);
		// nextCell stays set until the move animation ends, then the grid is told the player
		// reached a new block.
		cmd.animationEndedEvent += () => { 
            nextCell = null;
            Grid.instance.PlayerOnNewBlock();
        };
		
		CmdManager.ExecCommand( cmd );
		
		Evt_PlayerMoving?.Invoke();
    }
    
    bool CellHasFlag() 
    {
		return m_TargetCell != null && m_TargetCell.IsFlagged == true;
    }

    public void ClearPlayerIsMoving() 
    {
		// Drops every subscriber to the moving event, not just one.
		Evt_PlayerMoving = null;
    }
    
    public void ToggleWalk( bool active ) 
    {
		m_CanWalk = active;
    }
    
    public void SetSpriteLayer(int layer)
    {
		var renderers = GetComponentsInChildren<SpriteRenderer>();
		
		foreach(var renderer in renderers)
			renderer.sortingOrder = layer;
    }

    [ContextMenu("Set Layer")]
    public void EditorSetSpriteLayer()
    {
		var renderers = GetComponentsInChildren<SpriteRenderer>();
		
		foreach(var renderer in renderers)
			renderer.sortingOrder = LayerOrder;
    }

	/// <summary>
	/// Reparents the skull and its shadow to this object's parent before destroying it, so they
	/// stay in the scene.
	/// </summary>
	public void DestroyAndLeaveSkull() 
	{
		Skull.SetParent( transform.parent);
		SkullShadow.SetParent( transform.parent );

		Destroy(gameObject);
	}

	public void SpawnDeathMarker() 
	{
		var deathMarker = PoolManager.Instance.Pop("Death Marker");
		deathMarker.transform.SetParent( transform.parent );
		deathMarker.transform.localPosition = new Vector3( 0, -0.1f, -0.6f );
		
		// Needs CurrentCell to be set, or this throws.
		CurrentCell.ThisMarker = deathMarker.GetComponent<DeathMarker>();
	}
	
	public void ReturnToPool() 
	{
		Destroy(gameObject);
	}
}
