/*
 * Checks a ragdoll component on a small hierarchy: a root with an Animator, and a hand under an
 * arm that carries a hinge joint and a kinematic body. One test reads the hinge limits right after
 * the component is added, and the other switches physics on and then off again.
 */
using UnityEngine;
using Xunit;

public class RagdollTests : PlayTest
{
    GameObject root;
    GameObject hand;

    /// <summary>
    /// Fills root and hand, which the tests read after this returns. The component is added last,
    /// so the hinge, the body and the hand's pose already exist when it is created.
    /// </summary>
    RagdollRefreshJointsScript Ragdoll(float scaleX)
    {
        root = new GameObject("Ragdoll");
        hand = new GameObject("Hand");
        root.transform.localScale = new Vector3(scaleX, 1, 1);
        root.AddComponent<Animator>();
        GameObject arm = new GameObject("Arm");
        arm.transform.SetParent(root.transform);
        hand.transform.SetParent(arm.transform);
        hand.transform.localEulerAngles = new Vector3(0, 0, 350);
        hand.AddComponent<HingeJoint2D>().limits = new JointAngleLimits2D { min = -30, max = 45 };
        hand.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        return root.AddComponent<RagdollRefreshJointsScript>();
    }

    [Theory]
    [InlineData(1, -40, 35)]
    [InlineData(-1, -35, 40)]
    public void AwakeRebasesJointLimitsToThePose(float scaleX, float min, float max)
    {
        Ragdoll(scaleX);
        JointAngleLimits2D limits = hand.GetComponent<HingeJoint2D>().limits;
        Assert.Equal(min, limits.min);
        Assert.Equal(max, limits.max);
    }

    [Fact]
    public void EnablePhysicStopsTheAnimatorAndDisablePhysicStartsItAgain()
    {
        RagdollRefreshJointsScript ragdoll = Ragdoll(1);
        ragdoll.EnablePhysic();
        Assert.Equal(RigidbodyType2D.Dynamic, hand.GetComponent<Rigidbody2D>().bodyType);
        Assert.False(root.GetComponent<Animator>().enabled);
        ragdoll.DisablePhysic();
        Assert.Equal(RigidbodyType2D.Kinematic, hand.GetComponent<Rigidbody2D>().bodyType);
        Assert.True(root.GetComponent<Animator>().enabled);
    }
}
