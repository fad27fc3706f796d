/*
 * Adds an explosion-style push to a 2D rigidbody that fades linearly with distance and reaches
 * zero at the radius.
 */
using UnityEngine;


public static class Rigidbody2DExtension
{

    public static void CusAddExplosionForce(this Rigidbody2D body, float explosionForce, Vector3 explosionPosition, float explosionRadius)
    {
        Vector3 dir = body.transform.position - explosionPosition;
        // With radius 5 and distance 2, wearoff is 0.6, so a force of 10 becomes 6. At or beyond
        // the radius the push is zero.
        float wearoff = 1f - dir.magnitude / explosionRadius;
        body.AddForce(dir.normalized * (wearoff <= 0f ? 0f : explosionForce) * wearoff);
    }

    public static void CusAddExplosionForce(this Rigidbody2D body, float explosionForce, Vector3 explosionPosition, float explosionRadius, float upliftModifier)
    {
        Vector3 dir = body.transform.position - explosionPosition;
        float wearoff = 1f - dir.magnitude / explosionRadius;
        Vector3 baseForce = dir.normalized * (wearoff <= 0f ? 0f : explosionForce) * wearoff;
        body.AddForce(baseForce);

        // The uplift does not depend on distance. An upliftModifier of 1 with radius 5 gives 0.8,
        // which is an upward force of 8 for a force of 10.
        float upliftWearoff = 1f - upliftModifier / explosionRadius;
        Vector3 upliftForce = Vector2.up * explosionForce * upliftWearoff;
        body.AddForce(upliftForce);
    }

}
