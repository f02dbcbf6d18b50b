/*
 * Drives the guard dog through a set of state objects. Start enters the loaded state or walking,
 * Update hands each frame to the current state, and trigger events go to it too. States receive
 * guardPos as their target on entry but the player on update. A separate footstep source starts
 * and stops with the agent's speed. The current state is written to and read from the save.
 */
using UnityEngine;
using UnityEngine.AI;

public class Cerberus : MonoBehaviour, IDataPersistance
{
    public Animator anim;
    AudioSource ass;

    public Cerberus_Walking_state cerberus_walk_state = new Cerberus_Walking_state();
    public Cerberus_Sitting_state cerberus_sit_state = new Cerberus_Sitting_state();
    public Cerberus_Alert_state cerberus_alert_state = new Cerberus_Alert_state();
    public Cerberus_Attack_state cerberus_attack_state = new Cerberus_Attack_state();
    public Cerberus_Sleep_state cerberus_sleep_state = new Cerberus_Sleep_state();

    [SerializeField] AudioClip sleepclip;

    private CerberusState currentState;
    public NavMeshAgent agent;
    [SerializeField] GameObject pushAwayPlayerObj;

    [SerializeField] Transform guardPos;

    [SerializeField] AudioSource walkAs;
    [SerializeField] AudioSource breatheAs;
    bool done;
    Transform player;
    // Start is called before the first frame update
    void Start() 
    {
        // A state loaded from the save (LoadData runs before Start) is kept; without one it walks.
        if (currentState == null)
            currentState = cerberus_walk_state;
        breatheAs.Play();

        player = MasterpieceSingletons.main.playerManager.player.transform;
        currentState.EnterState(this, agent, guardPos, transform, anim, pushAwayPlayerObj, breatheAs);
    }

    // Update is called once per frame
    void Update()
    {
        currentState.UpdateState(this, player, transform, agent, anim);

        // done records that the footstep loop is playing, so Play and Stop run once per crossing
        // of speed 1 rather than every frame; at exactly 1 neither branch runs.
        if (agent.velocity.magnitude > 1 && !done)
        {
            walkAs.Play();
            done = true;
        }
        else if(agent.velocity.magnitude < 1 && done)
        {
            walkAs.Stop();
            done = false;
        }
            
    }

    private void OnTriggerEnter(Collider other) 
    {
        currentState.OnTriggerEnter(this, other);
    }
    private void OnTriggerExit(Collider other) 
    {
        currentState.OnTriggerExit(this, other);
    }

    /// <summary>
    /// Switching to the state already active still runs its EnterState again, which resets that
    /// state's own fields.
    /// </summary>
    public void SwitchState(CerberusState state)
    {
        this.currentState = state;
        state.EnterState(this, agent, guardPos, transform, anim, pushAwayPlayerObj, breatheAs);
    }

    public void LoadData(GameData data)
    {
        // Loading replaces the state without calling EnterState; Start enters it.
        currentState = data.current_Cerberus_State;
    }

    public void SaveData(GameData data)
    {
        data.current_Cerberus_State = currentState;
    }
}
