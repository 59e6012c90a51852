# The Nature module: its types come from Nature.dll (RequiredAssemblies in Nature.psd1),
# e.g. [Nature.Data.CkUtil]::LoadModel(...).
Export-ModuleMember
