/*
 * Checks that the CitrusEventManager singleton calls every listener of the raised event's type in
 * the order they were added, leaves other types' listeners alone, and drops removed listeners. It
 * also checks that a listener added with the flag set replaces one added earlier with the flag.
 */
using System.Collections.Generic;
using PelviRio;
using Xunit;

public class EventBusTests
{
	readonly List<string> heard = new List<string>();

	void OnResourceA(ResourceUpdateEvent e) { heard.Add("A"); }
	void OnResourceB(ResourceUpdateEvent e) { heard.Add("B"); }
	void OnRefill(RefillLifeEvent e) { heard.Add("refill"); }

	[Fact]
	public void RaisedEventReachesEveryListenerOfItsTypeOnlyAndRemovedListenerGetsNothing()
	{
		CitrusEventManager bus = CitrusEventManager.instance;
		bus.AddListener<ResourceUpdateEvent>(OnResourceA);
		// With false, B is added next to A rather than in its place.
		bus.AddListener<ResourceUpdateEvent>(OnResourceB, false);
		bus.AddListener<RefillLifeEvent>(OnRefill);
		try
		{
			bus.Raise(new ResourceUpdateEvent());
			// OnRefill listens to another event type, so it is absent.
			Assert.Equal(new[] { "A", "B" }, heard);

			heard.Clear();
			bus.RemoveListener<ResourceUpdateEvent>(OnResourceA);
			bus.Raise<ResourceUpdateEvent>(new ResourceUpdateEvent());
			Assert.Equal(new[] { "B" }, heard);
		}
		finally
		{
			// The bus is a shared singleton, so every listener is removed even if an assertion
			// failed. Removing A a second time is part of this cleanup.
			bus.RemoveListener<ResourceUpdateEvent>(OnResourceA);
			bus.RemoveListener<ResourceUpdateEvent>(OnResourceB);
			bus.RemoveListener<RefillLifeEvent>(OnRefill);
		}
	}

	void OnRefillAgain(RefillLifeEvent e) { heard.Add("again"); }

	[Fact]
	public void ListenerAddedWithTheFlagReplacesTheOneAddedWithItBefore()
	{
		CitrusEventManager bus = CitrusEventManager.instance;
		bus.AddListener<RefillLifeEvent>(OnRefill, true);
		bus.AddListener<RefillLifeEvent>(OnRefillAgain, true);
		try
		{
			bus.Raise(new RefillLifeEvent());
			// Only the second listener ran; the first flagged add was replaced.
			Assert.Equal(new[] { "again" }, heard);
		}
		finally
		{
			bus.RemoveListener<RefillLifeEvent>(OnRefill);
			bus.RemoveListener<RefillLifeEvent>(OnRefillAgain);
		}
	}
}
