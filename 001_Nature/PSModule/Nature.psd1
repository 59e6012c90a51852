@{
    ModuleVersion = '1.0.0'
    RootModule = 'Nature.psm1'
    RequiredAssemblies = @('Nature.dll')
    Description = 'Nature: thermochemistry of ideal-gas mixtures (CHEMKIN mechanisms, GMix, equilibrium, kinetics).'
}
