/*
 * The kinds of activity a section offers, as the parents' area names them.
 */
public enum ActivityType { LEARNING, EXPLORE, CLOSEUP }
