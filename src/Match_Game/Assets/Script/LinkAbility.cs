using UnityEngine;

public class LinkAbility : ShootAbility
{
    private bool btnPressedLastFrame = false;
    public float duration = 1.5f;

    //Update is called once per frame
    private void Update()
    {
        if (!ManagerBase<PlayerManager>.Get().PlayersAllowedToMove())
            return;
        targetpoint = new Vector2(transform.position.x, transform.position.y) + playerChar.getAimDir();

        if (playerController.getBtnPressedRB())
        {
            // Acts only on the press edge, so holding RB fires or retracts once, not every frame.
            if (!btnPressedLastFrame)
            {
                // Existing chains...
                if (GetComponent<LinkChain>() == null)
                {
                    if (currentCooldown >= cooldown)
                    {
                        // The cooldown restarts even when shoot returns null because the aim point
                        // is the player's own position.
                        currentCooldown = 0;
                        // This player does not have a chain yet
                        GameObject projectile = shoot();
                        if (projectile != null)
                        {
                            // The projectile needs its owner to attach the chain to the shooter on
                            // a hit.
                            projectile.GetComponent<LinkProjectile>().owner = gameObject;
                        }
                    }
                }
                else
                {
                    // You only have one shot. Either shoot new, or pull back.
                    GetComponent<LinkChain>().Destroy();
                }
            }
            btnPressedLastFrame = true;
        }
        else
        {
            btnPressedLastFrame = false;
        }

        currentCooldown += Time.deltaTime;
    }
}
