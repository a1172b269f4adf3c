namespace CalnoVia.Genealogy;

/// <summary>
/// Decides whether a participant is kept by <see cref="Participants.Filter"/>.
/// </summary>
public delegate bool ParticipantFilter(Participant participant);
