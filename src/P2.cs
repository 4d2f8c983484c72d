/*
 * Runs one player's grid movement, energy and status effects for a turn-based networked game. The
 * owning client reads WASD while it is that player's turn and asks the server to move. The server
 * checks the cooldown, the moves left, the energy and a raycast for obstacles, then tells every
 * client the new position and energy. Server-side trigger contacts start bleed, poison, sleep or
 * mob effects through ServerRpc to ClientRpc pairs, so each client changes its own copy of the
 * stats. SetPlayerTurn starts and ends turns: it refills the moves and applies stored bleed
 * damage.
 */
using System.Collections;
using Unity.Netcode;
using UnityEngine;

public class P2 : NetworkBehaviour
{
    private HeroUI heroUI;

    public int maxEnergy = 100; //Can Be Changed By Server via Poisions
    public int energy = 100;

    private int bleedAmount = 5;
    private int poisonAmount = 10;

    private float moveCD = 0.5f;
    public int defaultMoveableAmoung = 3;
    /// <summary>
    /// Each bleed stack costs bleedAmount energy at the start of every later turn of this player,
    /// and nothing in this class lowers the count.
    /// </summary>
    private int bleedStacks = 0; //Persist

    private int poisonStacks = 0;

    //Player's property
    private bool canMove = false;
    private bool isPlayer;
    public LayerMask excludeMask;
    /// <summary>
    /// Rises on entering and falls on leaving objects tagged "room" during this player's turn, so
    /// it counts the rooms being overlapped.
    /// </summary>
    private int winCondition = 0;

    //Client's property
    private int currentMoveAmount = 0; //Meant To Be On Each Clients
    private Animator anim;
    private Camera cam;

    private bool playerTurn = false;

    private void Start()
    {
        //Camera Setting
        cam = GameObject.FindWithTag("MainCamera").GetComponent<Camera>();

        heroUI = GameObject.Find("Champion UI").GetComponent<HeroUI>();
        heroUI.SetEnergy(energy, maxEnergy);

        anim = gameObject.GetComponent<Animator>();

        //By Default Don't Allow To Move
        SetPlayerTurn(false);

        //Player Setting
        isPlayer = IsOwner;
    }

    private void Update()
    {
        // Only the owning client sends input, and only during its turn.
        if (!isPlayer) return;
        if (!playerTurn) return;

        // A held key sends a request every frame. The server's canMove cooldown keeps this to one
        // step per moveCD seconds.
        if (Input.GetKey(KeyCode.W)) RequestMoveServerRpc(Vector2.up);
        else if (Input.GetKey(KeyCode.A)) RequestMoveServerRpc(Vector2.left);
        else if (Input.GetKey(KeyCode.S)) RequestMoveServerRpc(Vector2.down);
        else if (Input.GetKey(KeyCode.D)) RequestMoveServerRpc(Vector2.right);


        // On the server, this logs every frame while the room count is zero.
        if (IsServer)
        {
            if (winCondition == 0)
            {
                Debug.Log("WIN");
            }
        }
    }


    //***************************MOVEMENT STUFFS***************************************
    [ServerRpc]
    private void RequestMoveServerRpc(Vector2 direction)
    {
        //Checking Every Client's Movement Path From SeverSide
        if (NetworkManager == null || !NetworkManager.IsListening)
        {
            return;
        }

        //Move Function To Be Called On The Server!!!!
        Move(direction.normalized);
    }

    [ClientRpc]
    private void MoveClientRpc(Vector2 newPosition, short energy, short maxEnergy)
    {
        if (NetworkManager == null || !NetworkManager.IsListening)
        {
            return;
        }
        this.energy = energy;
        this.maxEnergy = maxEnergy;

        // Taken before the position is set, so it is the direction of this step. For a step from
        // (1,1) to (1,1.5) it is (0,1), which sets animator direction 2.
        Vector2 direction = (newPosition - (Vector2)transform.position).normalized;

        transform.position = newPosition;

        if (direction == Vector2.down) anim.SetInteger("direction", 0);
        else if (direction == Vector2.right) anim.SetInteger("direction", 1);
        else if (direction == Vector2.up) anim.SetInteger("direction", 2);
        else if (direction == Vector2.left) anim.SetInteger("direction", 3);

        heroUI.SetEnergy(energy, maxEnergy);
    }
    private void Move(Vector2 direction)
    {
        if (!canMove) return;

        // Moves left and energy are checked on the server's copy of this object.
        if (currentMoveAmount <= 0)
            return;

        if (energy < 5)
            return;

        // Probes half a unit, the length of one step, and ignores the layers in excludeMask. Any
        // hit cancels the move without spending moves or energy.
        RaycastHit2D hit = Physics2D.Raycast(transform.position, direction, 0.5f, ~excludeMask);

        if (hit.collider != null)
        {
            return;
        }

        // Clears canMove for moveCD seconds, so later requests in that time are dropped.
        StartCoroutine(MoveCooldown());
        Debug.DrawRay(transform.position, direction * 0.5f, Color.green, 0.5f);
        currentMoveAmount--;
        energy -= 5;
        // Steps half a unit. With 100 energy and 3 moves, three steps leave 85 energy and 0 moves,
        // and the clients receive these values as shorts.
        MoveClientRpc((Vector2)transform.position + new Vector2(direction.x / 2, direction.y / 2), (short)energy, (short)maxEnergy);
    }


    //***************************TRIGGER ENTER - EXIT STUFFS***************************************
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (!playerTurn) return;
        // Room counting runs on every instance, but only during this player's turn.
        if (other.tag == "room")
        {
            winCondition++;
        }

        // Effects start only on the server, so each contact is sent once through the RPCs below.
        if (!IsServer) return;

        if (other.tag == "bleed")
        {
            other.GetComponent<Effects>().AddEffectUI();
            BleedServerRpc();
        }
        else if (other.tag == "poison")
        {
            other.GetComponent<Effects>().AddEffectUI();
            PoisionServerRpc();
        }
        else if (other.tag == "sleep")
        {
            other.GetComponent<Effects>().AddEffectUI();
            SleepServerRpc();
        }
        else if (other.tag == "mobs")
        {
            // The mob's energyReduction is sent to all clients, and an item card is spawned where
            // the mob stands.
            ReduceEnergyServerRpc(other.GetComponent<Effects>().energyReduction);
            GameObject.Find("MasterGameManager").GetComponent<MasterGameManager>().SpawnItemCard(other.transform.position);
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (!playerTurn) return;
        if (other.tag == "room")
        {
            winCondition--;
        }
    }

    //***************************Timer COUNTDOWN STUFFS***************************************

    IEnumerator MoveCooldown()
    {
        // After the wait canMove turns true even if the turn has ended. Moves stay blocked then
        // because SetPlayerTurn(false) sets currentMoveAmount to 0.
        canMove = false;
        yield return new WaitForSeconds(moveCD);
        canMove = true;
    }


    //***************************ENEMY EFFECTS STUFFS***************************************
    [ServerRpc(RequireOwnership = false)]
    public void ReduceEnergyServerRpc(short reduceEnergyAmount, ServerRpcParams rpcParams = default)
    {
        // Accepts only calls sent by the server itself, such as the one in OnTriggerEnter2D.
        if (NetworkManager == null || !NetworkManager.IsListening || rpcParams.Receive.SenderClientId != NetworkManager.ServerClientId)
        {
            return;
        }
        ReduceEnergyClientRpc(reduceEnergyAmount);
    }

    [ClientRpc]
    private void ReduceEnergyClientRpc(short reduceEnergyAmount)
    {
        if (NetworkManager == null || !NetworkManager.IsListening)
        {
            return;
        }
        energy -= reduceEnergyAmount;

        // A negative reduction raises energy, and this caps it at maxEnergy. A reduction of 20
        // from 60 energy leaves 40.
        if (maxEnergy < energy)
            energy = maxEnergy;

        heroUI.SetEnergy(energy, maxEnergy);
        // Energy of 0 or less only logs a message here.
        if (energy < 1)
        {
            Debug.Log("You Lose !!!");
        }
    }


    [ServerRpc(RequireOwnership = false)]
    public void SleepServerRpc()
    {
        if (NetworkManager == null || !NetworkManager.IsListening)
        {
            return;
        }
        SleepClientRpc();
    }

    [ClientRpc]
    private void SleepClientRpc()
    {
        if (NetworkManager == null || !NetworkManager.IsListening)
        {
            return;
        }

        // Sets this player's remaining moves to 0 on each client, so Move stops until
        // SetPlayerTurn gives moves again.
        currentMoveAmount = 0;
    }

    public int GetEnergy()
    {
        return energy;
    }

    public bool IsPlayerTurn()
    {
        return playerTurn;
    }


    //***********************TURN TAKING STUFFS******************
    public void SetPlayerTurn(bool playerTurn)
    {
        this.playerTurn = playerTurn;
        // canMove follows the turn flag, so a finished turn blocks Move even while the cooldown
        // runs.
        canMove = playerTurn;
        if (playerTurn)
        {
            // Bleed damage is taken once per turn start. Two stacks at 5 each take 10 energy, and
            // the energy is not kept above zero here.
            currentMoveAmount = defaultMoveableAmoung;

            //Apply Bleed Damage..
            energy -= (bleedStacks * bleedAmount);

            heroUI.DeductEffectServerRpc(2);

            heroUI.SetEnergy(energy, maxEnergy);
        }
        else
        {
            currentMoveAmount = 0;
        }
    }

    [ServerRpc(RequireOwnership = false)]
    public void BleedServerRpc()
    {
        if (NetworkManager == null || !NetworkManager.IsListening)
        {
            return;
        }

        BleedClientRpc();
    }

    [ClientRpc]
    private void BleedClientRpc()
    {
        if (NetworkManager == null || !NetworkManager.IsListening)
        {
            return;
        }

        //Reduce Energy On Next Player's Turn...
        bleedStacks++;

        //Reduce The Energy...
        energy -= bleedAmount;
        // This 5 is taken at once, and the new stack also costs 5 at each later turn start.
        heroUI.SetEnergy(energy, maxEnergy);
    }

    [ServerRpc(RequireOwnership = false)]
    public void PoisionServerRpc()
    {
        if (NetworkManager == null || !NetworkManager.IsListening)
        {
            return;
        }
        PoisionClientRpc();
    }

    [ClientRpc]
    private void PoisionClientRpc()
    {
        if (NetworkManager == null || !NetworkManager.IsListening)
        {
            return;
        }
        poisonStacks++;

        //Reduce The Max Energy...
        maxEnergy -= poisonAmount;

        // Poison lowers the cap by 10 for each hit. With 100 max and 95 energy, one hit leaves 90
        // max and 90 energy.
        if (maxEnergy < energy)
            energy = maxEnergy;


        heroUI.SetEnergy(energy, maxEnergy);

    }

    public void EndTurn(bool playerTurn)
    {
        // Passes the flag on unchanged, so true starts a turn and false ends it.
        SetPlayerTurn(playerTurn);
    }
}
