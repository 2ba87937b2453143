/*
 * Exposes one event through which incoming actor notifications, each wrapped in a MessageReport,
 * reach subscribers.
 */
using System;
using LaserTag.Actor.Edge.Domain;
using LaserTag.Edge.Client.Domain.Actor.Messages.In.Notifications.Core;

namespace LaserTag.Actor.Edge.Gateway.Enpoints
{
	public interface IEdgeEndpoint
	{
		event Action<MessageReport<ActorInNotification>> NotificationReceived;
	}
}
