/*
 * Moves and attacks with the player character and pauses the game. Every frame, UpdateStats turns
 * the active profile's dexterity, strength and constitution into movement, attack and max health
 * values, so stat changes apply at once. Input gives tank-style movement (forward or back and
 * turning) and a cooldown-limited area attack that damages nearby objects tagged "Enemy". Escape
 * toggles a pause menu by setting Time.timeScale to 0, and the menu buttons resume, quit or return
 * to scene 0.
 */
using UnityEngine;

using UnityEngine.SceneManagement;

public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// In Paused, attacks are blocked and time is frozen. Escape switches between the two states.
    /// </summary>
    public enum PlayerState
    {
        Default, Paused
    }

    public SaveContainer localContainer;

    public GameObject menuPanel;
    public GameObject statsPanel;

    private float hInput;
    private float vInput;

    private const float baseMovementSpeed = 4f;
    private const float baseRotationSpeed = 80.0f;
    private const float baseAttackRadius = 1f;
    private const float baseAttackDamage = 10.0f;
    private const float baseAttackRate = 0.5f;
    /// <summary>
    /// A negative start timestamp lets the first attack fire right away.
    /// </summary>
    private const float baseAttackTimeStamp = -baseAttackRate;
    private const float baseHealth = 100.0f;

    private float movementSpeed; 
    private float rotationSpeed;
    private float attackRadius;
    [SerializeField] private float attackDamage;
    private float attackRate;
    private float attackTimeStamp;
    [SerializeField] private float dexModifier;
    [SerializeField] private float strModifier;
    [SerializeField] private float conModifier;
    private float maxHealth;
    
    private float attackInput;

    [SerializeField] private AudioSource attackSound;

    private PlayerState playerState;

    // Start is called before the first frame update
    void Start()
    {
        LoadManagerData();

        menuPanel.SetActive(false);

        attackRate = baseAttackRate;
        attackTimeStamp = baseAttackTimeStamp;
    }

    // Update is called once per frame
    void Update()
    {
        // Runs before input so this frame's speeds and damage match the current profile stats.
        UpdateStats(false);

        hInput = Input.GetAxis("Horizontal");
        vInput = Input.GetAxis("Vertical");
        // Only an axis value of exactly 1 passes the attack check below, and only outside pause
        // and after the 0.5 second cooldown.
        attackInput = Input.GetAxis("Fire1");


        //attack
        if (attackInput == 1 && Time.time > attackTimeStamp + attackRate && playerState == PlayerState.Default)
        {
            Debug.Log("Attacking");
            Attack();
            attackTimeStamp = Time.time;
        }

        //movement
        transform.Translate(new Vector3(0f, 0.0f, vInput * Time.deltaTime * movementSpeed)); // movement
        // Uses Time.deltaTime, so no movement or turning happens while timeScale is 0.
        transform.Rotate(new Vector3(0.0f, hInput * Time.deltaTime * rotationSpeed, 0.0f));

        //menu
        
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape opens the menu and freezes time, or, if already paused, resumes through the
            // same path as the menu button.
            if (playerState == PlayerState.Default)
            {
                menuPanel.SetActive(true);
                playerState = PlayerState.Paused;
                Time.timeScale = 0.0f;
            }
            else if (playerState == PlayerState.Paused)
            {
                ResumeGame();
            }
        }
    }

    /// <summary>
    /// Each modifier is 1 + stat * 0.1, so stats from 0 to 10 give 1.0 to 2.0. Example: dexterity 5
    /// gives 1.5, so movement becomes 6 and rotation 120. Constitution 10 gives max health 200.
    /// Strength 3 gives an attack radius of 1.3 and damage of 13.
    /// </summary>
    public void UpdateStats(bool levelUp)
    {
        LoadManagerData();

        dexModifier = 1.0f + (localContainer.players[localContainer.currentIndex].GetDex() * 0.1f);
        strModifier = 1.0f + (localContainer.players[localContainer.currentIndex].GetStr() * 0.1f);
        conModifier = 1.0f + (localContainer.players[localContainer.currentIndex].GetCon() * 0.1f);

        movementSpeed = baseMovementSpeed * dexModifier;
        rotationSpeed = baseRotationSpeed * dexModifier;
        maxHealth = baseHealth * conModifier;

        // The new max is written to the profile before Health reloads from it, so the health bar
        // uses the recalculated value.
        GameManager.gmInstance.myContainer.players[GameManager.gmInstance.myContainer.currentIndex].SetMaxHealth(maxHealth);
        GetComponent<Health>().LoadManagerData();
        // On level up, the profile's health is set to its max. Health.Update copies it on the next
        // frame.
        if (levelUp)
        {
            Debug.Log("Full heal from level up" + levelUp);
            GameManager.gmInstance.myContainer.players[GameManager.gmInstance.myContainer.currentIndex].SetHealth(GameManager.gmInstance.myContainer.players[GameManager.gmInstance.myContainer.currentIndex].GetMaxHealth());
        }

        attackRadius = baseAttackRadius * strModifier;
        attackDamage = baseAttackDamage * strModifier;
    }

    public void LoadManagerData()
    {
        localContainer = GameManager.gmInstance.myContainer;
    }

    private void OnDrawGizmos()
    {
        Gizmos.DrawSphere(transform.position, attackRadius);
    }

    /// <summary>
    /// Plays the sound on every attack, then damages each collider within attackRadius whose object
    /// is tagged "Enemy". A hit with no enemies still plays the sound.
    /// </summary>
    private void Attack()
    {
        attackSound.Play();

        Collider[] hits = Physics.OverlapSphere(transform.position, attackRadius);

        if (hits.Length != 0)
        {
            for (int i = 0; i < hits.Length; i++)
            {
                if (hits[i].gameObject.tag == "Enemy")
                {
                    hits[i].gameObject.GetComponent<Health>().ApplyDamage(attackDamage);
                }
            }
        }
    }

    public void SaveManagerData()
    {
        GameManager.gmInstance.SaveData();
    }

    //Menu Buttons
    #region Menu Buttons
    public void ResumeGame()
    {
        menuPanel.SetActive(false);        
        playerState = PlayerState.Default;
        Time.timeScale = 1.0f;
    }

    public void ExitGame()
    {
        Application.Quit();
    }
    
    /// <summary>
    /// timeScale stays as set across scene loads, so it is reset to 1 here in case the game was
    /// paused.
    /// </summary>
    public void ReturnToTitle()
    {
        SceneManager.LoadScene(0);
        Time.timeScale = 1.0f;
    }

    #endregion
}
