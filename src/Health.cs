/*
 * Keeps health values and a health bar for both the player and enemies, with separate rules based
 * on the object's tag. The player's health lives in the active profile: Start and Update read it,
 * and ApplyDamage writes it back and saves to disk. Enemies start at a fixed 100 and call
 * EnemyController.Die when health reaches zero. The bar's x scale is current divided by max
 * health.
 */
using UnityEngine;
using UnityEngine.UI;

public class Health : MonoBehaviour
{
    [SerializeField] public float maxHealth;
    [SerializeField] public float currentHealth;

    [SerializeField] private GameObject healthBar;
    [SerializeField] private GameObject currentHealthIndicator;
    [SerializeField] private GameObject maxHealthIndicator;

    [SerializeField] private Vector3 scaleChange;

    private void Start()
    {
        // The player takes both values from the active profile; any other object gets a flat 100.
        if (gameObject.tag == "Player")
        {
            LoadManagerData();
            healthBar.gameObject.transform.localScale = new Vector3(currentHealth / maxHealth, 1, 1);
        }
        else
        {
            maxHealth = 100.0f;
            currentHealth = maxHealth;
        }
    }

    /// <summary>
    /// Damage is subtracted and health is clamped at 0. Example: max 100, current 100, a 7 damage
    /// hit leaves 93 and the bar scale becomes 0.93. For the player, the new value is stored in the
    /// profile and saved to file on every hit.
    /// </summary>
    public void ApplyDamage(float damage)
    {
        if (gameObject.tag == "Player")
        {
            currentHealth -= damage;

            if (currentHealth <= 0)
            {
                currentHealth = 0;
                Death();
            }

            scaleChange = new Vector3(currentHealth / maxHealth, 0.0f, 0.0f);

            healthBar.gameObject.transform.localScale = new Vector3(currentHealth / maxHealth, 1, 1);

            GameManager.gmInstance.myContainer.players[GameManager.gmInstance.myContainer.currentIndex].SetHealth(currentHealth);
            SaveManagerData();
        }
        else
        {
            Debug.Log("Damage taken" + damage.ToString());
            currentHealth -= damage;

            if (currentHealth <= 0)
            {
                currentHealth = 0;
                Death();
            }

            scaleChange = new Vector3(currentHealth / maxHealth, 0.0f, 0.0f);

            healthBar.gameObject.transform.localScale = new Vector3(currentHealth / maxHealth, 1, 1);
        }
    }

    /// <summary>
    /// Only objects tagged "Enemy" react when health hits 0.
    /// </summary>
    private void Death()
    {
        if (transform.gameObject.tag == "Enemy")
        {
            GetComponent<EnemyController>().Die();
        }
    }

    /// <summary>
    /// The player's health is re-read from the profile every frame, so changes made elsewhere, such
    /// as the level-up heal in PlayerController, show up on the next frame.
    /// </summary>
    private void Update()
    {
        currentHealthIndicator.GetComponent<Text>().text = "" + currentHealth;
        maxHealthIndicator.GetComponent<Text>().text = "/" + maxHealth;

        healthBar.gameObject.transform.localScale = new Vector3(currentHealth / maxHealth, 1, 1);

        if (gameObject.tag == "Player")
        {
            currentHealth = GameManager.gmInstance.myContainer.players[GameManager.gmInstance.myContainer.currentIndex].GetHealth();
        }
    }

    public void LoadManagerData()
    {
        currentHealth = GameManager.gmInstance.myContainer.players[GameManager.gmInstance.myContainer.currentIndex].GetHealth();
        maxHealth = GameManager.gmInstance.myContainer.players[GameManager.gmInstance.myContainer.currentIndex].GetMaxHealth();
    }

    /// <summary>
    /// Writes both values into the active profile and saves the whole container to disk.
    /// </summary>
    public void SaveManagerData()
    {
        GameManager.gmInstance.myContainer.players[GameManager.gmInstance.myContainer.currentIndex].SetHealth(currentHealth);
        GameManager.gmInstance.myContainer.players[GameManager.gmInstance.myContainer.currentIndex].SetMaxHealth(maxHealth);
        GameManager.gmInstance.SaveData();
    }
}
