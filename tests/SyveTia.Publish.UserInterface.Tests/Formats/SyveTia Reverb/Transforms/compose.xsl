<?xml version="1.0" encoding="UTF-8"?>
<!--
  compose.xsl: the composition transform (composition-transform capability). Renders the merge
  settings the compose engine passes in ParameterComposeSpec (wwcompose:ComposeInput/
  wwproject:MergeSettings) as the shell's table of contents: a container (wwproject:TOC @Name) as
  an entry with a nested list, each placed group (wwproject:MergeGroup) as the leaf placeholder
  the engine fills from the group's wwcomposition-manifest.html. The engine splices the result
  into the shell's <ul role="tree">.
-->
<xsl:stylesheet version="1.0"
                xmlns:xsl="http://www.w3.org/1999/XSL/Transform"
                xmlns:wwproject="urn:SyveTia-Publish-Project"
                xmlns:wwcompose="urn:SyveTia-Reverb-Composition-Render"
                exclude-result-prefixes="wwproject wwcompose">

 <xsl:output method="html" />

 <xsl:param name="ParameterComposeSpec" />
 <xsl:param name="ParameterToggleTooltip" />
 <xsl:param name="ParameterTOCIconPosition" />

 <xsl:template match="/">
  <ul><xsl:apply-templates select="$ParameterComposeSpec/wwcompose:ComposeInput/wwproject:MergeSettings/*" /></ul>
 </xsl:template>

 <xsl:template match="wwproject:TOC">
  <li><xsl:value-of select="@Name" /><ul><xsl:apply-templates select="*" /></ul></li>
 </xsl:template>

 <xsl:template match="wwproject:MergeGroup">
  <wwcomposeleaf manifest="{@wwcompose:manifest}" title="{@Title}"></wwcomposeleaf>
 </xsl:template>

</xsl:stylesheet>
