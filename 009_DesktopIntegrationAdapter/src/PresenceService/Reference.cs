namespace DesktopIntegration.Adapter.PresenceService {
}
